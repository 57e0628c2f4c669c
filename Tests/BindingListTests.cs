/*
 * Exercises LanteMex.BindingList through its filter string, sorting, Find and new-row calls. Names
 * checks the visible order by joining each row's name and age, such as Ada36. People builds a
 * fresh four-row list for each test, with two rows named Ada, so no test sees another's changes.
 * Filtering only hides rows, since RemoveFilter and DataList still give all of them back.
 */
using System;
using System.ComponentModel;
using System.Linq;
using NUnit.Framework;

namespace Tests
{
    public class BindingListTests
    {
        public class Person
        {
            public string Name { get; set; }
            public int Age { get; set; }
        }

        public class Part
        {
            public decimal Price { get; set; }
            public char Grade { get; set; }
        }

        static LanteMex.BindingList<Person> People()
        {
            LanteMex.BindingList<Person> list = new LanteMex.BindingList<Person>();
            list.Add(new Person { Name = "Ada", Age = 36 });
            list.Add(new Person { Name = "Bob", Age = 25 });
            list.Add(new Person { Name = "Cy", Age = 41 });
            list.Add(new Person { Name = "Ada", Age = 20 });
            return list;
        }

        static string Names(LanteMex.BindingList<Person> list)
        {
            return string.Join(",", list.Select(p => p.Name + p.Age));
        }

        [Test]
        public void FilterThroughBindingListViewAndRemoveFilter()
        {
            LanteMex.BindingList<Person> list = People();
            IBindingListView view = list;
            view.Filter = "Age > '30'";
            Assert.AreEqual("Ada36,Cy41", Names(list));

            view.Filter = "Name = 'Bob' or Age > '40'";
            Assert.AreEqual("Bob25,Cy41", Names(list));

            view.Filter = "(Name = 'Bob') or (Age > '40')";
            Assert.AreEqual("Bob25,Cy41", Names(list));

            view.Filter = "Name = 'Bob' and Age > '30' or Age > '40'";
            Assert.AreEqual("Cy41", Names(list));
            // The expected Bob25,Cy41 shows that and binds tighter than or: read strictly left to
            // right, Cy41 would fail the final Age < '30' and only Bob25 would remain.
            view.Filter = "Age > '30' and Name = 'Cy' or Name = 'Bob' and Age < '30'";
            Assert.AreEqual("Bob25,Cy41", Names(list));

            view.RemoveFilter();
            Assert.AreEqual("Ada36,Bob25,Cy41,Ada20", Names(list));
        }

        [Test]
        public void FilterRules()
        {
            LanteMex.BindingList<Person> list = People();
            // A clause with no operator raises ArgumentException and an unknown property raises
            // InvalidOperationException; neither failed set leaves a filter behind.
            Assert.Throws<ArgumentException>(() => list.Filter = "Age");
            Assert.Throws<InvalidOperationException>(() => list.Filter = "Height > '3'");
            Assert.IsNull(list.Filter);
            list.Add(new Person { Name = "Eve", Age = 30 });
            // DataList counts every row, filtered or not; the added row is removed again so the
            // later expectations stay on the original four.
            Assert.AreEqual(5, list.DataList.Count);
            list.RemoveAt(4);

            list.Filter = "(Age > '30' or Age < '21') and Name = 'Ada'";
            Assert.AreEqual("Ada36,Ada20", Names(list));

            list.Add(new Person { Name = "Dee", Age = 50 });
            // Rows added while a filter is active are checked against it: Dee50 stays hidden while
            // the new Ada60 shows up.
            list.Add(new Person { Name = "Ada", Age = 60 });
            Assert.AreEqual("Ada36,Ada20,Ada60", Names(list));
            list.RemoveFilter();
            // Removing the filter brings back all six rows: the four from People plus the two
            // added under the filter.
            Assert.AreEqual(6, list.Count);
        }

        [Test]
        public void SortByOneColumnWithEventsAndRemoveSort()
        {
            LanteMex.BindingList<Person> list = People();
            int begun = 0, ended = 0;
            list.OnBeginSort = delegate(object sender, ref PropertyDescriptor property) { begun++; };
            list.OnEndSort = delegate(object sender) { ended++; };

            list.ApplySort("Age", ListSortDirection.Descending);
            Assert.AreEqual("Cy41,Ada36,Bob25,Ada20", Names(list));
            Assert.AreEqual(1, begun);
            Assert.AreEqual(1, ended);

            // Each ApplySort raised OnBeginSort and OnEndSort once; RemoveSort restores insertion
            // order, and sorting by an unknown property throws ArgumentException.
            list.RemoveSort();
            Assert.AreEqual("Ada36,Bob25,Cy41,Ada20", Names(list));
            Assert.Throws<ArgumentException>(() => list.ApplySort("Height", ListSortDirection.Ascending));
        }

        [Test]
        public void SortAFilteredListAndRemoveTheSort()
        {
            LanteMex.BindingList<Person> list = People();
            list.Filter = "Age < '40'";
            list.ApplySort("Age", ListSortDirection.Ascending);
            Assert.AreEqual("Ada20,Bob25,Ada36", Names(list));
            list.RemoveSort();
            // Removing the sort keeps the filter, so the three visible rows return to their
            // insertion order rather than all four coming back.
            Assert.AreEqual("Ada36,Bob25,Ada20", Names(list));
        }

        [Test]
        public void FindGivesTheFirstMatchingIndex()
        {
            LanteMex.BindingList<Person> list = People();
            Assert.AreEqual(0, list.Find("Name", "Ada"));
            // Property names match without regard to case, and both an unmatched value and an
            // unknown property give -1 instead of throwing.
            Assert.AreEqual(2, list.Find("age", 41));
            Assert.AreEqual(-1, list.Find("Name", "Zed"));
            Assert.AreEqual(-1, list.Find("Height", 1));

            list.ApplySort("Age", ListSortDirection.Ascending);
            // After the ascending sort the order is Ada20, Bob25, Ada36, Cy41, so Find reports the
            // position in the sorted view.
            Assert.AreEqual(1, list.Find("Name", "Bob"));

            list.Insert(0, new Person());
            Assert.AreEqual(1, list.Find("Name", "Ada"));
        }

        [Test]
        public void SortComparesDecimalsAndChars()
        {
            LanteMex.BindingList<Part> parts = new LanteMex.BindingList<Part>();
            parts.Add(new Part { Price = 10m, Grade = 'b' });
            parts.Add(new Part { Price = 9.5m, Grade = 'c' });
            parts.Add(new Part { Price = 100m, Grade = 'a' });

            parts.ApplySort("Price", ListSortDirection.Ascending);
            // Prices are compared as decimals, not as text, which would put 10 and 100 ahead of
            // 9.5.
            Assert.AreEqual("9.5,10,100", string.Join(",", parts.Select(p => p.Price.ToString(System.Globalization.CultureInfo.InvariantCulture))));
            parts.ApplySort("Grade", ListSortDirection.Ascending);
            Assert.AreEqual("abc", new string(parts.Select(p => p.Grade).ToArray()));
        }

        [Test]
        public void ACommittedNewRowStaysOnCancel()
        {
            LanteMex.BindingList<Person> list = People();
            list.AddNew();
            list.EndNew(4);
            // Once EndNew has committed the row at index 4, a CancelNew for that index leaves it
            // in place, so five rows remain.
            list.CancelNew(4);
            Assert.AreEqual(5, list.Count);
        }
    }
}
