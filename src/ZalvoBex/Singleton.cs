/*
 * Lazily creates one shared instance per type argument T on the first read of Instance and returns
 * that same object afterward.
 */
namespace ZalvoBex
{
    public abstract class Singleton<T> where T : class, new()
    {
        private static T instance;

        public static T Instance
        {
            get
            {
                if (Compare(null, instance))
                {
                    instance = new T();
                }
                return instance;
            }
        }

        /// <summary>
        /// With a class constraint, == compares references, so only a null reference triggers
        /// creation.
        /// </summary>
        private static bool Compare<U>(U x, U y) where U : class
        {
            return x == y;
        }

        protected Singleton()
        {
        }
    }
}
