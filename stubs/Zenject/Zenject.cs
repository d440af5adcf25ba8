// Stand-in for Zenject, which no registry serves: [Inject], and a DiContainer that binds instances and fills
// the [Inject] fields of an object, private ones included.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Zenject
{
    [AttributeUsage(AttributeTargets.Field)]
    public class InjectAttribute : Attribute
    {
    }

    public class DiContainer
    {
        private readonly Dictionary<Type, object> bindings = new Dictionary<Type, object>();

        public void BindInstance<TContract>(TContract instance)
        {
            bindings[typeof(TContract)] = instance;
        }

        public void Inject(object injectable)
        {
            for (Type type = injectable.GetType(); type != null; type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (field.IsDefined(typeof(InjectAttribute)))
                    {
                        field.SetValue(injectable, bindings[field.FieldType]);
                    }
                }
            }
        }
    }
}
