/*
 * Does the reverse of DataObjectToEntity: maps an aggregate root onto a data object with
 * AutoMapper's DynamicMap, or maps each entity of a list into its own Clone of one template data
 * object.
 */
using System.Collections.Generic;
using InvoiceSync.Domain.Entities;
using InvoiceSync.Application.DataObjects;
using AutoMapper;
using InvoiceSync.Infrastructure;

namespace InvoiceSync.Application.Conversion
{
    public    class EntityToDataObject
    {
        public static object ConvertEntityToDataObject(IAggregateRoot entity, object dataobject)
        {
            Mapper.DynamicMap(entity, dataobject, entity.GetType(), dataobject.GetType());            
            return dataobject;
        }

        /// <summary>
        /// Despite its name, dataObjList is a single template object; a null entity in the list
        /// throws at GetType.
        /// </summary>
        public static List<object> ConvertEntityToDataObjectList(List<IAggregateRoot> entityList, BaseDataObject dataObjList)
        {
            List<object> result = new List<object>();
            foreach (var entity in entityList)
            {
                object newdataObj = dataObjList.Clone(); 
                Mapper.DynamicMap(entity, newdataObj, entity.GetType(), newdataObj.GetType());
                result.Add(newdataObj);
            }
            return result;
        }
    }
}
