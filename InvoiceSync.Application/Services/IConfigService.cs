/*
 * Contract for managing ConfigDataObject records: listing them two ways, adding and updating whole
 * objects, and checking, fetching or deleting one by its NSRSBH string.
 */
using System;
using System.Collections.Generic;
using InvoiceSync.Application.DataObjects;
using InvoiceSync.Domain.Repositories;

namespace InvoiceSync.Application.Services
{
    public interface IConfigService
    {
        List<ConfigDataObject> GetAllListWithPtbm();
        List<ConfigDataObject> GetAllList();
        bool Add(ConfigDataObject configobj);
        bool Exist(String NSRSBH);
        bool Delete(String NSRSBH);
        ConfigDataObject GetConfigDataObject(String NSRSBH);
        bool Update(ConfigDataObject configobj);
    }
}
