/*
 * A Control that represents the RegistryObject in its DataContext. A double-click relates that
 * object to the "Selected Objects" group in the system registry, which is looked up by name in the
 * registry's Group collection.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Controls;
using ObveVan.DALROTO;
using ObveVan.DALROTO.Objects;


namespace ObveVan.DALROTO.ObjectsViewModel
{
    public class RegistryObjectControl : Control
    {
        static RegistryObjectControl()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(RegistryObjectControl), new FrameworkPropertyMetadata(typeof(RegistryObjectControl)));
        }
        public RegistryObjectControl()
        {
        }
        #region RegistryObject
        /// <summary>
        /// Null when the DataContext is not a RegistryObject.
        /// </summary>
        public RegistryObject RegistryObject { get { return DataContext as RegistryObject; } }
        #endregion RegistryObject
        #region OverridenMethods
        protected override void OnMouseDoubleClick(System.Windows.Input.MouseButtonEventArgs e)
        {
            // Base handling runs first. The relating then adds the double-clicked object to the
            // group found by name.
            base.OnMouseDoubleClick(e);
            (ObveVan.DALROTO.Objects.SystemRegistry.Instance[typeof(Group)] as RegistryObjectCollection)["Selected Objects"].RelateObject(RegistryObject);
        }
        #endregion OverridenMethods
    }
}
