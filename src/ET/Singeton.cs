/*
 * The project's singleton base: one instance of T, made on first use.
 */
namespace ET
{
    public class Singeton<T> where T : new()
    {
        static T instance;

        public static T Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new T();
                }
                return instance;
            }
        }
    }
}
