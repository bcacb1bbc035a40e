/*
 * Delays building a value until Value is first read, then caches it for every later read. A
 * double-checked lock makes sure one thread at a time runs the factory and that it runs only until
 * it first succeeds. A factory exception is wrapped in a general Exception with the original as
 * its inner exception. Nothing is cached in that case, so the next read calls the factory again.
 */
using System;

namespace JaltaBex.Shared.Bl
{
    public class Lazy<T>
    {
        /// <summary>
        /// The box lets a cached null or default value be told apart from a value that has not been
        /// created yet, because only m_boxed is checked.
        /// </summary>
        private class Boxed
        {
            internal T m_value;

            internal Boxed(T value)
            {
                this.m_value = value;
            }
        }

        private Boxed m_boxed;
        private Func<T> m_valueFactory;
        private object m_threadSafeObj = new object();

        public Lazy(Func<T> valueFactory)
        {
            if (valueFactory == null)
                throw new ArgumentNullException("valueFactory");
            this.m_valueFactory = valueFactory;
        }

        public T Value
        {
            get
            {
                // The unlocked check avoids taking the lock once the value exists. The second
                // check inside the lock stops a thread that waited on the lock from running the
                // factory again.
                if (m_boxed == null)
                {
                    lock (m_threadSafeObj)
                    {
                        if (m_boxed == null)
                        {
                            try
                            {                                
                                m_boxed = new Boxed(m_valueFactory());
                            }
                            catch (Exception ex)
                            {
                                throw new Exception("down on factory", ex);
                            }

                        }
                    }

                }

                return m_boxed.m_value;
            }

        }
    }
}
