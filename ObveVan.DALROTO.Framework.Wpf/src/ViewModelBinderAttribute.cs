/*
 * Names the view type that FrameNavigationService creates and shows for a view model class
 * carrying this attribute.
 */
using System;

namespace ObveVan.DALROTO.Framework.Wpf
{
    public class ViewModelBinderAttribute : Attribute
    {
        public Type View
        {
            get;
            set;
        }
    }
}
