/*
 * Creates a new invoice-data record for the customer and can prefill it from a VAT number. The
 * Import command is enabled only while ImportVat passes VatUtils.IsValid, and every property
 * change re-queries that, so typing into ImportVat updates the command. DoImport parses the number
 * and checks it through InvoiceDataService.CheckVat. On a valid result it copies the name, VAT and
 * address parts into Item and then calls OnImported. SaveItem gives the record a fresh ID and
 * creates it.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows.Input;
using JalsaLio.Mvvm.Base;
using JalsaLio.Services;
using JalsaLio.Services.InvoiceData;
using JalsaLio.Services.InvoiceData.Entities;
using JalsaLio.Utils;
using Xamarin.Forms;

namespace JalsaLio.Mvvm.InvoiceDatas
{
    public abstract class AddInvoiceDataViewModel : BaseCreateViewModel<CustomerInvoiceData>
    {
        private string importVat;
        private ICommand import;

        public AddInvoiceDataViewModel()
        {
            InvoiceDataService = DependencyService.Resolve<InvoiceDataService>();

            Import = new Command(async () => await DoImport(), CanDoImport);

            ImportVat = string.Empty;

            PropertyChanged += OnBasePropertyChanged;
        }

        protected InvoiceDataService InvoiceDataService { get; }

        public string ImportVat
        {
            get => importVat;
            set
            {
                if (string.Equals(importVat, value, StringComparison.Ordinal))
                {
                    return;
                }

                importVat = value;
                RaisePropertyChanged();
            }
        }

        public ICommand Import
        {
            get => import;
            protected set
            {
                if (Equals(import, value))
                {
                    return;
                }

                import = value;
                RaisePropertyChanged();
            }
        }

        protected virtual Task OnImported()
        {
            return Task.FromResult(true);
        }

        /// <summary>
        /// Any property change, including ImportVat and IsLoading, makes the Import command
        /// re-query CanDoImport.
        /// </summary>
        private void OnBasePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            (Import as Command)?.ChangeCanExecute();
        }

        protected override async Task<CustomerInvoiceData> SaveItem(CustomerInvoiceData item)
        {
            // The ID is generated here before creation, so each save produces a record with a new
            // ID.
            item.CustomerInvoiceDataId = Guid.NewGuid();

            // When VAT and fiscal code are marked as the same, the fiscal code is overwritten with
            // the VAT before sending.
            if (item.IsVatSameFiscalCode)
            {
                item.FiscalCode = item.Vat;
            }

            return await InvoiceDataService.CreateForCustomer(item);
        }

        private async Task DoImport()
        {
            IsLoading = true;

            try
            {
                var result = VatUtils.Parse(ImportVat);

                var vat = await InvoiceDataService.CheckVat(result.CountryCode, result.Vat);

                // Loading is cleared before the result is handled, so the field updates or the
                // error alert come after the indicator is off.
                IsLoading = false;

                if (vat.Valid)
                {
                    Item.BusinessName = vat.Name;
                    // Stored with the country prefix: country IT and number 12345678901 give
                    // IT12345678901.
                    Item.Vat = vat.CountryCode + vat.VatNumber;
                    Item.IsVatSameFiscalCode = true;

                    if (vat.Address != null)
                    {
                        // The first line becomes the street address; the second is matched for zip
                        // code, city and province.
                        var splittedAddress = vat.Address.Split('\n');

                        if (splittedAddress.Length > 0)
                        {
                            Item.Address = splittedAddress[0].Trim();
                        }

                        if (splittedAddress.Length > 1)
                        {
                            // Example: "00100 San Carlo RM" gives zip 00100, city San Carlo and
                            // province RM, because the greedy middle group keeps multi-word cities
                            // whole. If the line does not match, the three fields keep their
                            // previous values.
                            var match = System.Text.RegularExpressions.Regex
                                .Match(splittedAddress[1].Trim(), @"(\d+)\s(.*)\s([a-zA-Z]{2})");

                            if (match.Success)
                            {
                                Item.ZipCode = match.Groups[1].Value.Trim();
                                Item.City = match.Groups[2].Value.Trim();
                                Item.ProvinceCode = match.Groups[3].Value.Trim();
                            }
                        }
                    }

                    await OnImported();
                }
                else
                {
                    // An invalid result shows an error alert using the VAT_IMPORT_ERROR label and
                    // leaves Item untouched.
                    await AlertService.Show(
                        AlertType.Error,
                        Session.GetLabel("VAT_IMPORT_ERROR", "Non è stata trovata nessuna azienda per la partita IVA inserita"));
                }
            }
            catch (Exception e)
            {
                IsLoading = false;
                await OnShowError(e);
            }
        }

        protected virtual bool CanDoImport()
        {
            return VatUtils.IsValid(ImportVat);
        }
    }
}
