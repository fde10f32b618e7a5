using System;
using System.Reflection;
using System.Reflection.Emit;

namespace Frontend.Infrastructure
{
    /// <summary>
    /// Builds types at run time; used to give designers a stand-in data context.
    /// </summary>
    public class Proxying
    {
        private static readonly ModuleBuilder Module = AssemblyBuilder
            .DefineDynamicAssembly(new AssemblyName("Frontend.Infrastructure.Proxies"), AssemblyBuilderAccess.Run)
            .DefineDynamicModule("Proxies");

        /// <summary>
        /// A new class with a settable auto-property for each public instance property of
        /// <paramref name="type"/> (same name and type), and a parameterless constructor.
        /// </summary>
        public Type BuildClassWithPropertiesFrom(Type type)
        {
            lock (Module)
            {
                var builder = Module.DefineType(type.Name + "Proxy" + Guid.NewGuid().ToString("N"), TypeAttributes.Public | TypeAttributes.Class);
                foreach (var property in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
                {
                    if (property.GetIndexParameters().Length > 0)
                        continue;
                    AddProperty(builder, property.Name, property.PropertyType);
                }
                return builder.CreateType();
            }
        }

        private static void AddProperty(TypeBuilder builder, string name, Type propertyType)
        {
            const MethodAttributes accessor = MethodAttributes.Public | MethodAttributes.SpecialName | MethodAttributes.HideBySig;
            var field = builder.DefineField("_" + name, propertyType, FieldAttributes.Private);
            var property = builder.DefineProperty(name, PropertyAttributes.None, propertyType, null);

            var getter = builder.DefineMethod("get_" + name, accessor, propertyType, Type.EmptyTypes);
            var il = getter.GetILGenerator();
            il.Emit(OpCodes.Ldarg_0);
            il.Emit(OpCodes.Ldfld, field);
            il.Emit(OpCodes.Ret);

            var setter = builder.DefineMethod("set_" + name, accessor, null, new[] { propertyType });
            il = setter.GetILGenerator();
            il.Emit(OpCodes.Ldarg_0);
            il.Emit(OpCodes.Ldarg_1);
            il.Emit(OpCodes.Stfld, field);
            il.Emit(OpCodes.Ret);

            property.SetGetMethod(getter);
            property.SetSetMethod(setter);
        }
    }
}
