/*
 * Binds the generic CRUD base to the document service endpoint for file entities, with brand
 * filtering off. It adds a raw stream download of one file by its identifier.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using JalsaLio.Common;
using JalsaLio.Common.Entities;
using JalsaLio.Services.Document.Entities;

namespace JalsaLio.Services.Document
{
    public class DocumentService : CrudService<JalsaLio.Services.Document.Entities.File>
    {
        protected override string Endpoint => Endpoints.DocumentService;
        protected override string Entity => "file";
        protected override bool FilterBrand => false;

        public Task<Stream> GetStreamById(Guid guid)
        {
            // Uses the fixed "file/get" path with the id as a query parameter instead of the
            // entity route, and passes no request options.
            return GetStream($"file/get?fileId={guid}", null);
        }
    }
}
