// Stand-in for UnityServiceLocator, Unity's adapter that puts a Unity container behind
// CommonServiceLocator's ServiceLocator.Current. Not served for Unity 5; written from its caller
// (003 App.configureContainer), resolving through the real container.
using System;
using System.Collections.Generic;
using CommonServiceLocator;

namespace Unity
{
    public class UnityServiceLocator : ServiceLocatorImplBase
    {
        private readonly IUnityContainer container;

        public UnityServiceLocator(IUnityContainer container)
        {
            this.container = container;
        }

        protected override object DoGetInstance(Type serviceType, string key)
        {
            return container.Resolve(serviceType, key);
        }

        protected override IEnumerable<object> DoGetAllInstances(Type serviceType)
        {
            return container.ResolveAll(serviceType);
        }
    }
}
