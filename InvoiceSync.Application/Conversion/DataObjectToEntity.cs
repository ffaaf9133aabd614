/*
 * Copies data-object property values onto aggregate-root entities with AutoMapper's DynamicMap,
 * keyed by the runtime types of both sides, either into one given entity or into a Clone of a
 * template entity for each list item.
 */
using System.Collections.Generic;
using InvoiceSync.Domain.Entities;
using InvoiceSync.Application.DataObjects;
using AutoMapper;
using InvoiceSync.Infrastructure;

namespace InvoiceSync.Application.Conversion
{
    public class DataObjectToEntity
    {
        public static IAggregateRoot ConvertDataObjectToEntity(object dataObj, IAggregateRoot entity)
        {
            Mapper.DynamicMap(dataObj, entity, dataObj.GetType(), entity.GetType());
            return entity;
        }
        public static List<IAggregateRoot> ConvertDataObjectToEntityList(List<object> dataObjList, IAggregateRoot entity)
        {
            List<IAggregateRoot> result = new List<IAggregateRoot>();
            foreach (var dataObj in dataObjList)
            {
                // Each item is mapped into what Clone returns, so the template entity itself is
                // left untouched.
                IAggregateRoot newEntity =entity.Clone();
                Mapper.DynamicMap(dataObj, newEntity, dataObj.GetType(), newEntity.GetType());
                result.Add(newEntity);
            }
            return result;
        }
    }
}
