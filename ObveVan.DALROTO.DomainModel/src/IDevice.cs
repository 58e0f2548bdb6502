/*
 * Declares the name and sub-component contract that Device implements, and the DeviceType values
 * with display text.
 */
using ObveVan.DALROTO.Objects;
using System;
using System.Collections.Generic;

namespace ObveVan.DALROTO.DomainModel
{
    public interface IDevice
    {
        string Name { get; set; }
        List<Object> SubComponents { get; set; }
    }

    public enum DeviceType
    {
        /// <summary>
        /// Display text can differ from the member name: Column shows as Loudspeaker.
        /// </summary>
        [System.ComponentModel.Description("Loudspeaker")]
        Column,

        [System.ComponentModel.Description("Full Range")]
        FullRange,

        [System.ComponentModel.Description("Subwoofer")]
        Subwoofer
    }
}
