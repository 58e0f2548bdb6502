using System;
using System.Collections.Generic;

namespace ObveVan.DALROTO.DomainModel
{
    public class Project
    {
        public Project()
        {
            // Uses local time, not UTC, so the stored value depends on the machine's time zone.
            CreatedDate = DateTime.Now;
            // A new ID is generated for every instance, including ones later filled from stored
            // data, so the setter must restore the saved ID.
            ID = Guid.NewGuid().ToString();
            // Both lists start empty so a new project can be filled without null checks.
            Groups = new List<DeviceGroup>();
            Devices = new List<Device>();
        }

        /// <summary>
        /// Unique ID, default = Guid
        /// </summary>
        public string ID { get; set; }

        /// <summary>
        /// Name of the project.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Date the project was created
        /// </summary>
        public DateTime CreatedDate { get; set; }

        /// <summary>
        /// Date the project was last updated
        /// </summary>
        public DateTime? UpdatedDate { get; set; }

        /// <summary>
        /// Groups assocaited with the <see cref="Project"/>
        /// </summary>
        public List<DeviceGroup> Groups { get; set; }

        /// <summary>
        /// Component/Devices assocaited with the <see cref="Project"/>
        /// </summary>
        public List<Device> Devices { get; set; }
    }
}
