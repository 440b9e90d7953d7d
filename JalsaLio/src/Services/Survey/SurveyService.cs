/*
 * CRUD client for surveys on the core service endpoint, under the entity name survey, without
 * brand filtering.
 */
using JalsaLio.Common;
using JalsaLio.Services.Survey.Entities;
using Xamarin.Forms;

namespace JalsaLio.Services.Survey
{
    public class SurveyService: CrudService<Entities.Survey>
    {
        protected override string Endpoint => Endpoints.CoreService;

        protected override bool FilterBrand => false;

        protected override string Entity => "survey";
    }
}
