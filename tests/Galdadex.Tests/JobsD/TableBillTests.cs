using System;
using System.Linq;
using System.Text.Json.Nodes;
using Galdadex.Backend;
using Xunit;

namespace Galdadex.Tests.JobsD
{
    // Paying the table's bill together (issue 12), through the phone stand-in, as the demo diner; Ali is the other diner.
    public class TableBillTests
    {
        [Fact]
        public void ScanTheBillsQrThenJoinShowsItsLines()
        {
            var phone = TablePhone.Home();
            var (qr, bill) = phone.NewBill();
            phone.Host.Tap("Pay the bill");
            phone.Host.Scan(qr);
            phone.Settled();
            var join = phone.Host.Screen();
            Assert.Contains("label: " + Store.Str(bill["Pin"]), join);
            Assert.Contains("label: galdadex duomo", join);

            phone.Host.Tap("Join");
            phone.Host.RunUntil(() => phone.Host.Screen().Contains("Pay all") && !phone.Busy);
            var screen = phone.Host.Screen();
            Assert.Contains("label: Diavola", screen);
            Assert.Contains("Still to pay: 26.50 €", screen);
            Assert.True(Api.Joined(bill, TablePhone.Demo));
        }

        [Fact]
        public void JoinedFromAnotherDeviceAsksToForceAndJoins()
        {
            var phone = TablePhone.Home();
            var (qr, bill) = phone.NewBill(TablePhone.Demo);
            phone.Host.Tap("Pay the bill");
            phone.Host.Scan(qr);
            phone.Settled();
            phone.Host.Tap("Join");
            phone.Settled();
            Assert.Contains("Someone else is using this bill on another device. Join anyway?", phone.Host.Screen());

            phone.Host.Tap("ok");
            phone.Settled();
            Assert.Contains("button: Pay all", phone.Host.Screen());
        }

        [Fact]
        public void MyPicksAndAnotherDinersArriveLive()
        {
            var phone = TablePhone.Home();
            var bill = phone.Joined();
            Assert.Equal("star", phone.Marks("Margherita"));
            Assert.Equal("round_checkbox2", phone.Marks("Diavola"));

            phone.Host.Tap("Diavola");
            phone.Settled();
            Assert.Equal("checkmark2", phone.Marks("Diavola"));
            Assert.Equal(TablePhone.Demo, Store.Str(phone.Item(bill, "Diavola")["CustomerId"]));

            phone.AliPosts($"transaction/table/selectItem/{bill["TransactionId"]}/{phone.Item(bill, "Tiramisu")["ItemId"]}");
            phone.Host.RunUntil(() => phone.Marks("Tiramisu") == "star");
        }
    }
}
