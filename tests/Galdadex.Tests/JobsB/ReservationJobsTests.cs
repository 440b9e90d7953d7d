/*
 * Table-booking tests that book, list, map and cancel a reservation. They also check that the
 * people picker follows a store service's capacity and that some bookings can't be cancelled.
 * Expander and OpenBooking handle the shared navigation: pick a store, open the day expander, type
 * a date and wait for loading to end. Tests change records in Phone.Servers.Store under its lock
 * and restore them in finally blocks, since the same servers serve every test in the process.
 */
using System;
using System.Linq;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Xunit;

namespace Galdadex.Tests.JobsB
{
    public class ReservationJobsTests
    {
        const string Demo = "c0570000-0000-4000-8000-000000000001";

        // the n-th expander's tap area (day, time, people)
        static int Expander(Galdadex.Host.Host host, int n)
        {
            host.Screen();
            var items = host.Items.ToList();
            var expander = items.Where(i => i.Text.StartsWith("CustomExpander:")).ElementAt(n);
            return items[items.IndexOf(expander) + 1].Number;
        }

        static void OpenBooking(Galdadex.Host.Host host, string store, DateTime day)
        {
            host.Tap("Book a table");
            host.Until("pin: " + store);
            host.Tap(store);
            host.Until("Continue");
            host.Tap(Expander(host, 0));
            host.Screen();
            // The date goes into the label whose text is digits/digits/four digits, typed in
            // yyyy-MM-dd form.
            host.Type(host.Items.First(i => Regex.IsMatch(i.Text, @"^label: \d+/\d+/\d{4}$")).Number, day.ToString("yyyy-MM-dd"));
            host.RunUntil(() => !host.Screen().Contains("Loading…"));
            host.Wait(0.5);
        }

        [Fact]
        public void A_diner_books_a_table_is_offered_the_survey_lists_the_booking_opens_its_map_and_cancels_it()
        {
            using var host = Phone.Start(signedIn: true);
            // Two days ahead, so the date is always in the future.
            var day = DateTime.Today.AddDays(2);
            OpenBooking(host, "Galdadex Duomo", day);
            host.Tap(Expander(host, 1));
            host.Tap("20:00");
            host.Tap(Expander(host, 2));
            host.Screen();
            // the picker offers what booking accepts: up to the store's limit for the app (8); the most books
            Assert.Equal("item: 8", host.Items.Last(i => i.Text.StartsWith("item: ")).Text);
            host.Tap(host.Items.First(i => i.Text == "item: 8").Number);
            host.Screen();
            host.Type(host.Items.First(i => i.Text.StartsWith("editor:")).Number, "window table");
            host.Tap("Continue");
            Assert.Contains("label: 8 people", host.Until("Confirm booking"));
            host.Tap("Confirm");
            // the confirm page shows the store's name lower-cased without writing it back into the store
            Assert.Contains("== Galdadex Duomo ==", host.Until("Your booking has been received."));
            // Takes the last reservation in the store as the one just made.
            var booking = Phone.Servers.Store.All("Reservations").Last();
            Assert.Equal(8, (int)booking["SeatsNumber"]);
            Assert.Equal("window table", (string)booking["Note"]);
            // The stored date must start with the chosen day at the 20:00 slot.
            Assert.StartsWith(day.ToString("yyyy-MM-dd") + "T20:00", (string)booking["ReservationDate"]);

            host.Tap("ok");
            host.Until("Tell us how it went!");
            host.Tap("ok");
            // The survey link carries the customer's id as userId.
            Assert.Contains("web: https://survey.galdadex.test/booking?userId=" + Demo, host.Until("web: "));
            host.Back();

            host.Tab("Account");
            host.Tap("My bookings");
            host.Until("8 people");
            host.Screen();
            // Uses the last matching label, since earlier runs can leave other 8-people bookings
            // in the list.
            host.Tap(host.Items.Last(i => i.Text == "label: 8 people").Number);
            host.Tap("Map");
            Assert.Contains("map: 45.4628, 9.1916", host.Until("map: "));
            host.Back();
            host.Tap("Cancel booking");
            host.Tap("ok");
            host.Until("Booking cancelled.");
            // After the cancellation, the record read earlier must show Status 5.
            Assert.Equal(5, (int)booking["Status"]);
        }

        [Fact]
        public void The_people_follow_the_slots_availability_and_a_day_without_slots_is_closed()
        {
            var navigli = Phone.Servers.Store.Find("Stores", "StoreId", "5703e000-0000-4000-8000-000000000002");
            // Keeps the store's services so the finally block can restore them.
            var services = navigli["_StoreServices"];
            lock (Phone.Servers.Store.Lock)
                navigli["_StoreServices"] = JsonNode.Parse("[{\"StoreServiceId\":\"5e7c0000-0000-4000-8000-000000000022\",\"Name\":\"Dinner\",\"MaxCustomer\":3,\"Slots\":[{\"FromTime\":\"19:00:00\",\"ToTime\":\"19:30:00\"}]}]");
            try
            {
                using var host = Phone.Start(signedIn: true);
                OpenBooking(host, "Galdadex Navigli", DateTime.Today.AddDays(3));
                host.Tap(Expander(host, 2));
                host.Screen();
                var people = host.Items.Where(i => i.Text.StartsWith("item: ")).Select(i => i.Text).ToList();
                Assert.True(people.SequenceEqual(new[] { "item: 1 (selected)", "item: 2", "item: 3" }), string.Join(", ", people));

                // With no services, another day shows Closed and Continue must not reach the
                // confirm page.
                lock (Phone.Servers.Store.Lock) navigli["_StoreServices"] = new JsonArray();
                host.Tap(Expander(host, 0));
                host.Screen();
            host.Type(host.Items.First(i => Regex.IsMatch(i.Text, @"^label: \d+/\d+/\d{4}$")).Number, DateTime.Today.AddDays(4).ToString("yyyy-MM-dd"));
                host.RunUntil(() => host.Screen().Contains("label: Closed"));
                host.Tap("Continue");
                Assert.DoesNotContain("Confirm booking", host.Screen());
            }
            finally
            {
                // Writes back a deep copy of the saved services, even if an assertion failed.
                lock (Phone.Servers.Store.Lock) navigli["_StoreServices"] = services.DeepClone();
            }
        }

        [Fact]
        public void Only_a_future_acquired_or_confirmed_booking_can_be_cancelled()
        {
            var past = Phone.Servers.Store.Find("Reservations", "ReservationId", "4e5e0000-0000-4000-8000-000000000002");
            // Status is set to 1 for this test, and the finally block writes 3 back.
            lock (Phone.Servers.Store.Lock) past["Status"] = 1;
            try
            {
                using var host = Phone.Start(signedIn: true);
                host.Tab("Account");
                host.Tap("My bookings");
                host.Until("2 people");
                host.Tap("2 people");
                host.Until("Cancel booking");
                host.Tap("Cancel booking");
                // Tapping Cancel booking opens nothing over the page, and the record's status
                // stays 1.
                Assert.DoesNotContain("-- over the page --", host.Screen());
                Assert.Equal(1, (int)past["Status"]);
            }
            finally
            {
                lock (Phone.Servers.Store.Lock) past["Status"] = 3;
            }
        }
    }
}
