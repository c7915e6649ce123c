/*
 * Generic EventArgs carrying one settable payload of type T, which is default(T) until Data is
 * assigned.
 */
using System;

namespace SelviTix.Desktop
{
    public class LhEventArgs<T> : EventArgs
    {
        T data;

        public LhEventArgs() { }

        public T Data
        {
            get
            {
                return data;
            }
            set
            {
                data = value;
            }
        }
    }
}
