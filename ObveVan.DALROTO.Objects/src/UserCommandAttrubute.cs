/*
 * Marker attribute with no data, allowed only on methods.
 */
using System;

namespace ObveVan.DALROTO.Objects
{
    [AttributeUsage(AttributeTargets.Method)]
    public class UserCommandAttrubute : Attribute
    {
        public UserCommandAttrubute()
        {
        }
    }
}
