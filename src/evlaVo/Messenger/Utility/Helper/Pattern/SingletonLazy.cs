// Lazily created, thread-safe single instance of T; T may keep its parameterless constructor private.
namespace evlaVo.Messenger.Utility.Helper.Pattern
{
    using System;

    public abstract class SingletonLazy<T> where T : class
    {
        private static readonly Lazy<T> instance = new Lazy<T>(() => (T)Activator.CreateInstance(typeof(T), true));

        public static T Instance
        {
            get { return instance.Value; }
        }
    }
}
