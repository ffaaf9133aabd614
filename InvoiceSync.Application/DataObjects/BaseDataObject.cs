/*
 * Gives every data object a shallow, field-by-field copy through ICloneable.
 */
using System;

namespace InvoiceSync.Application.DataObjects
{
    public class BaseDataObject:ICloneable
    {
        public object Clone()
        {
            return this.MemberwiseClone();
        }
    }
}
