/*
 * Copies public property values between objects of unrelated types by matching property names
 * through reflection.
 */
using System;

namespace Torradex.Platform.ImImpl.Utils
{
    static class MyExtensions
    {
        /// <summary>
        /// 泛型扩展方法:转换为另外类型的对象。
        /// </summary>
        /// <remarks>
        /// 支持不同类型的对象,只要它们之间有类型相同属性名称相同的属性即可(系统将源对象该属性的值辗转到新对象的了属性中)。
        /// </remarks>
        internal static N Convert<M, N>(this M source)
        {
            // A null source yields default(N), which is null for reference types, and no object is
            // created.
            if (source != null)
            {
                // Properties are read from the compile-time type M, so properties that exist only
                // on a derived runtime type of source are not copied.
                Type sType = typeof(M);
                Type nType = typeof(N);

                System.Reflection.PropertyInfo[] iProps = sType.GetProperties();
                // For a reference type N this requires a parameterless constructor, and every
                // property that is not copied keeps its default.
                N newObj = Activator.CreateInstance<N>();
                foreach (System.Reflection.PropertyInfo iProp in iProps)
                {
                    object val = iProp.GetValue(source, null);
                    System.Reflection.PropertyInfo nProp = nType.GetProperty(iProp.Name);

                    // A source property with no writable target property of the same name is
                    // skipped silently.
                    if (nProp != null && nProp.CanWrite)
                    {
                        try
                        {
                            // Only Boolean, Int16 and Int16? targets are converted. For example,
                            // an int 5 becomes short 5, while 40000 makes ToInt16 throw
                            // OverflowException. A null value becomes false or 0 for Boolean or
                            // Int16 but stays null for Int16?, and other types reach SetValue
                            // unchanged.
                            if (nProp.PropertyType.Name == typeof(Boolean).Name)
                            {
                                val = System.Convert.ToBoolean(val);
                            }
                            if (nProp.PropertyType.Name == typeof(Int16).Name)
                            {
                                val = System.Convert.ToInt16(val);
                            }
                            if (val != null && nProp.PropertyType.FullName == typeof(Int16?).FullName)
                            {
                                val = System.Convert.ToInt16(val);
                            }

                            nProp.SetValue(newObj, val, null);

                        }
                        catch (Exception ex)
                        {
                            throw ex;
                        }

                    }

                }

                return newObj;
            }
            else
            {
                return default(N);
            }

        }
    }
}
