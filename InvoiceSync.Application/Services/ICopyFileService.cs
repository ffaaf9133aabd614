/*
 * Declares a service contract over CopyFileDataObject values: an existence check, add, update and
 * delete returning integers, list queries keyed by a nullable start date, an NSRSBH string or a
 * file name, two boolean PDF operations, and a single lookup from a Where string.
 */
using System;
using System.Collections.Generic;
using InvoiceSync.Domain.Repositories;
using InvoiceSync.Domain.Entities;
using InvoiceSync.Application.DataObjects;
using InvoiceSync.Domain;

namespace InvoiceSync.Application.Services
{
    public interface ICopyFileService
    {

        bool Exists(InvoiceSync.Application.DataObjects.CopyFileDataObject aggregateRoot);

        int Update(InvoiceSync.Application.DataObjects.CopyFileDataObject aggregateRoot);

        int Add(InvoiceSync.Application.DataObjects.CopyFileDataObject entity);

        /// <summary>
        /// A bare null argument matches both this overload and the string one, so the call does not
        /// compile until the caller casts it, for example (DateTime?)null.
        /// </summary>
        List<InvoiceSync.Application.DataObjects.CopyFileDataObject> GetAllNotFinisedList(DateTime? startDate);

        List<InvoiceSync.Application.DataObjects.CopyFileDataObject> GetAllNotFinisedList(string NSRSBH);

        List<InvoiceSync.Application.DataObjects.CopyFileDataObject> GetList(string fileName);

        bool FinishPDF(InvoiceSync.Application.DataObjects.CopyFileDataObject entity);

        bool UpdatePDFFinish(InvoiceSync.Application.DataObjects.CopyFileDataObject entity);

        int Delete(InvoiceSync.Application.DataObjects.CopyFileDataObject aggregateRoot);

        InvoiceSync.Application.DataObjects.CopyFileDataObject Get(string Where);
    }
}
