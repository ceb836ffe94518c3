// Stand-in for MvvmLightLibs (not served): the members the add-in calls; messages go to CommunityToolkit.Mvvm.
using CommunityToolkit.Mvvm.Messaging;
using System;
using System.Collections.Generic;

namespace GalaSoft.MvvmLight.Messaging
{
    public class Messenger
    {
        public static Messenger Default { get; } = new Messenger();
        public void Register<TMessage>(object recipient, Action<TMessage> action) where TMessage : class => StrongReferenceMessenger.Default.Register<TMessage>(recipient, (r, m) => action(m));
        public void Unregister(object recipient) => StrongReferenceMessenger.Default.UnregisterAll(recipient);
    }
}

namespace GalaSoft.MvvmLight.Ioc
{
    public class SimpleIoc
    {
        private readonly Dictionary<Type, object> instances = new Dictionary<Type, object>();
        public static SimpleIoc Default { get; } = new SimpleIoc();

        public void Register<TClass>() where TClass : class, new() { if (!instances.ContainsKey(typeof(TClass))) instances[typeof(TClass)] = new TClass(); }

        public TInterface GetInstance<TInterface>() => (TInterface)instances[typeof(TInterface)];
    }
}
