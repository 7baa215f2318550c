// Stand-in for the host framework's container: values kept by type and name.
using System;
using System.Collections.Generic;

namespace torneTec.EIF.Container
{
    public class Container
    {
        private Dictionary<(Type, string), object> values = new();

        public T Get<T>(string name = null)
        {
            return values.TryGetValue((typeof(T), name), out object value) ? (T)value : default;
        }

        public void Add<T>(T value, string name = null)
        {
            Add(typeof(T), value, name);
        }

        public void Add(Type type, object value, string name = null)
        {
            values[(type, name)] = value;
        }

        public Container Clone()
        {
            return new Container { values = new(values) };
        }
    }
}
