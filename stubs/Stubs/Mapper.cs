// Stand-in for AutoMapper's static Mapper.DynamicMap, which no served AutoMapper version has:
// copies every readable source property onto the writable destination property of the same name
// and type.
using System;
using System.Reflection;

namespace AutoMapper
{
    public static class Mapper
    {
        public static object DynamicMap(object source, object destination, Type sourceType, Type destinationType)
        {
            foreach (PropertyInfo from in sourceType.GetProperties())
            {
                PropertyInfo to = destinationType.GetProperty(from.Name);
                if (from.CanRead && to != null && to.CanWrite && to.PropertyType.IsAssignableFrom(from.PropertyType))
                {
                    to.SetValue(destination, from.GetValue(source));
                }
            }
            return destination;
        }
    }
}
