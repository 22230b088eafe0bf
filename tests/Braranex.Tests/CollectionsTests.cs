/*
 * Tests collection types from Braranex.SDK.Collections: the typed and untyped DataPagedList,
 * BindingSortedList with PropertyComparer, ObservableList and HashDoubleKey. The paged tests share
 * a fake source whose fetch delegate records every ItemsRequestInfos it receives, so the
 * assertions check which pages were fetched and with what Skip, Take and order list. The sorting
 * tests build their expected orders from the three People records and from the two static
 * descriptors for Name and Age. Each test builds its own list, and the shared descriptors are only
 * read, so no test depends on another.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Braranex.SDK.Collections;
using Xunit;

namespace Braranex.Tests
{
	public class CollectionsTests
	{
		/// <summary>
		/// Town is a field rather than a property, so a comparer test can show that fields can be
		/// sort keys. Tag is typed object so that tests can give it numbers, null or values that
		/// cannot be compared.
		/// </summary>
		public class Person
		{
			public string Name { get; set; }
			public int Age { get; set; }
			public string Town;
			public object Tag { get; set; }

			public Person(string name, int age)
			{
				Name = name;
				Age = age;
			}
		}

		/// <summary>
		/// Employee only supplies a second runtime type for the type check in
		/// PropertyComparer_RefusesWhatItCannotCompare.
		/// </summary>
		public class Employee : Person
		{
			public Employee(string name, int age) : base(name, age) { }
		}

		/// <summary>
		/// The paged lists over strings and ints also receive these descriptors, and the tests then
		/// inspect only the descriptor names in the recorded requests.
		/// </summary>
		private static readonly PropertyDescriptor NameProp = TypeDescriptor.GetProperties(typeof(Person))["Name"];
		private static readonly PropertyDescriptor AgeProp = TypeDescriptor.GetProperties(typeof(Person))["Age"];

		private static List<Person> People()
		{
			// Carla and Bruno share age 30, so a sort by Age alone cannot order them and a second
			// key is needed: Age then Town puts Bruno first, and Age descending then Name
			// descending puts Carla first.
			return new List<Person> { new Person("Carla", 30), new Person("Anna", 40), new Person("Bruno", 30) };
		}

		private static string Names(IEnumerable<Person> people)
		{
			return string.Join(",", people.Select(p => p.Name));
		}

		/// <summary>
		/// Writes each order info as "Property Direction" in the order the request holds them, e.g.
		/// "Age Descending,Name Ascending".
		/// </summary>
		private static string Orders(ItemsRequestInfos request)
		{
			return string.Join(",", request.OrderInfos.Select(o => o.Property.Name + " " + o.Direction));
		}

		#region DataPagedList

		// 25 items "0".."24" served by pages; every request is recorded
		private static DataPagedList<string> NewPaged(List<ItemsRequestInfos> requests, int pageSize = 10)
		{
			// The count delegate always reports 25. The fetch returns Skip up to Skip+Take-1,
			// capped at item 24: Skip 20 with Take 10 gives Min(10, 5) = 5 items, "20".."24".
			return new DataPagedList<string>(pageSize, () => 25, r =>
			{
				requests.Add(r);
				return Enumerable.Range(r.Skip, Math.Min(r.Take, 25 - r.Skip)).Select(i => i.ToString()).ToList();
			});
		}

		[Fact]
		public void DataPagedList_ReadingAnIndexFetchesOnlyItsPageAndReusesIt()
		{
			var requests = new List<ItemsRequestInfos>();
			var list = NewPaged(requests);

			Assert.Equal(25, list.Count);
			Assert.Equal("12", list[12]);
			Assert.Equal("19", list[19]);
			Assert.Equal("3", list[3]);

			// Items 12 and 19 are both in the page at Skip 10, so the read of 19 reuses that page.
			// Item 3 fetches Skip 0, and reading Count added no request.
			Assert.Equal(new[] { 10, 0 }, requests.Select(r => r.Skip));
			Assert.All(requests, r => Assert.Equal(10, r.Take));
			// When no sort has been applied, each request carries an empty order list.
			Assert.All(requests, r => Assert.Empty(r.OrderInfos));
		}

		[Fact]
		public void DataPagedList_EnumeratingFetchesEachPageOnce()
		{
			var requests = new List<ItemsRequestInfos>();
			var list = NewPaged(requests);

			Assert.Equal(Enumerable.Range(0, 25).Select(i => i.ToString()), list);
			// Enumeration fetches the pages in sequence. With 25 items and pages of 10 this gives
			// Skip 0, 10 and 20, and the last page holds 5 items.
			Assert.Equal(new[] { 0, 10, 20 }, requests.Select(r => r.Skip));
		}

		[Fact]
		public void DataPagedList_ApplySortRaisesSortingRequestThenResetAndNextReadFetchesWithTheOrder()
		{
			var requests = new List<ItemsRequestInfos>();
			var list = NewPaged(requests);
			var events = new List<string>();
			list.SortingRequest += (s, e) => events.Add("sorting " + e.Property.Name + " " + e.Direction);
			list.ListChanged += (s, e) => events.Add(e.ListChangedType.ToString());
			Assert.Equal("0", list[0]);

			list.ApplySort(NameProp, ListSortDirection.Ascending);

			// SortingRequest comes before Reset, and ApplySort itself fetches nothing. The next
			// read of index 0 fetches page 0 again, this time with the order, so the cached page
			// was dropped.
			Assert.Equal(new[] { "sorting Name Ascending", "Reset" }, events);
			Assert.True(list.IsSorted);
			Assert.Same(NameProp, list.SortProperty);
			Assert.Equal(ListSortDirection.Ascending, list.SortDirection);
			Assert.Equal("0", list[0]);
			Assert.Equal(2, requests.Count);
			Assert.Equal("Name Ascending", Orders(requests[1]));
		}

		[Fact]
		public void DataPagedList_SortingRequestHandlerMayChangeTheProperty()
		{
			var requests = new List<ItemsRequestInfos>();
			var list = NewPaged(requests);
			// The handler replaces e.Property, and the list uses the replaced property for
			// SortProperty and for the request orders while keeping the requested Descending
			// direction.
			list.SortingRequest += (s, e) => e.Property = AgeProp;

			list.ApplySort(NameProp, ListSortDirection.Descending);
			Assert.Equal("0", list[0]);

			Assert.Same(AgeProp, list.SortProperty);
			Assert.Equal("Age Descending", Orders(requests.Single()));
		}

		[Fact]
		public void DataPagedList_MultipleOrderKeepsSeveralOrdersOtherwiseTheLastOneWins()
		{
			var requests = new List<ItemsRequestInfos>();
			var list = NewPaged(requests);

			list.ApplySort(NameProp, ListSortDirection.Ascending);
			list.ApplySort(AgeProp, ListSortDirection.Ascending);
			Assert.Equal("0", list[0]);
			// Without MultipleOrder, each ApplySort replaces the earlier order, so only Age
			// remains.
			Assert.Equal("Age Ascending", Orders(requests.Last()));

			((IMultipleOrder)list).MultipleOrder = true;
			list.ApplySort(NameProp, ListSortDirection.Ascending);
			list.ApplySort(AgeProp, ListSortDirection.Descending);
			Assert.Equal("0", list[0]);
			// With MultipleOrder, the order applied last comes first in the request.
			Assert.Equal("Age Descending,Name Ascending", Orders(requests.Last()));
		}

		[Fact]
		public void DataPagedList_RemoveSortClearsOrdersAndRaisesReset()
		{
			var requests = new List<ItemsRequestInfos>();
			var list = NewPaged(requests);
			list.ApplySort(NameProp, ListSortDirection.Ascending);
			Assert.Equal("0", list[0]);
			var events = new List<ListChangedType>();
			list.ListChanged += (s, e) => events.Add(e.ListChangedType);

			list.RemoveSort();
			Assert.Equal("0", list[0]);

			// RemoveSort raises exactly one Reset. The next read fetches page 0 again with an
			// empty order list.
			Assert.Equal("Reset", string.Join(",", events));
			Assert.False(list.IsSorted);
			Assert.Null(list.SortProperty);
			Assert.Equal(2, requests.Count);
			Assert.Empty(requests[1].OrderInfos);
		}

		[Fact]
		public void DataPagedList_SetterChecksTheItemType()
		{
			var list = NewPaged(new List<ItemsRequestInfos>());
			Assert.Equal("1", list[1]);

			((IList)list)[1] = "one";
			Assert.Equal("one", list[1]);
			// The list holds strings, so an int set through IList is refused with
			// ArgumentException.
			Assert.Throws<ArgumentException>(() => ((IList)list)[1] = 42);
		}

		[Fact]
		public void DataPagedList_ReadOnlyOperationsAreNotSupported()
		{
			var list = NewPaged(new List<ItemsRequestInfos>());

			// Both Add through IList and Find throw NotSupportedException.
			Assert.Throws<NotSupportedException>(() => ((IList)list).Add("x"));
			Assert.Throws<NotSupportedException>(() => list.Find(NameProp, "x"));
		}

		[Fact]
		public void UntypedDataPagedList_PagesSortsAndTakesAnItemBack()
		{
			var requests = new List<ItemsRequestInfos>();
			// With a page size of 2, indexes 3 and 2 share the page at Skip 2, and the items are
			// boxed ints.
			IBindingList list = new DataPagedList(2, () => 5, r =>
			{
				requests.Add(r);
				return new ArrayList(Enumerable.Range(r.Skip, Math.Min(r.Take, 5 - r.Skip)).ToArray());
			});
			var events = new List<string>();
			((ISortingNotify)list).SortingRequest += (s, e) => events.Add("sorting " + e.Property.Name);
			list.ListChanged += (s, e) => events.Add(e.ListChangedType.ToString());

			Assert.Equal(5, list.Count);
			Assert.Equal(3, list[3]);
			Assert.Equal(2, list[2]);
			// The untyped setter accepts a string in place of an int.
			list[3] = "three";
			Assert.Equal("three", list[3]);

			((IMultipleOrder)list).MultipleOrder = true;
			list.ApplySort(NameProp, ListSortDirection.Ascending);
			list.ApplySort(AgeProp, ListSortDirection.Descending);
			// The two ApplySort calls fetch nothing. Index 4 fetches the page at Skip 4, which
			// holds one item, so the only Skips recorded are 2 and 4.
			Assert.Equal(4, list[4]);
			// Each ApplySort raises its own SortingRequest and then a Reset.
			Assert.Equal(new[] { "sorting Name", "Reset", "sorting Age", "Reset" }, events);
			Assert.Equal(new[] { 2, 4 }, requests.Select(r => r.Skip));
			// In the untyped list the orders keep the sequence of the ApplySort calls, the reverse
			// of what the typed list gives.
			Assert.Equal("Name Ascending,Age Descending", Orders(requests.Last()));

			list.RemoveSort();
			Assert.False(list.IsSorted);
			// After RemoveSort, index 0 fetches Skip 0 with no orders.
			Assert.Equal(0, list[0]);
			Assert.Empty(requests.Last().OrderInfos);
		}

		#endregion

		#region BindingSortedList and PropertyComparer

		[Fact]
		public void BindingSortedList_ApplySortBothWaysReportsTheSortAndRaisesReset()
		{
			var list = new BindingSortedList<Person>();
			foreach (var p in People())
				list.Add(p);
			var events = new List<ListChangedType>();
			// The handler is attached after the items are added, so only the events raised by
			// sorting are counted.
			list.ListChanged += (s, e) => events.Add(e.ListChangedType);
			IBindingList bound = list;

			Assert.True(bound.SupportsSorting);
			bound.ApplySort(NameProp, ListSortDirection.Ascending);
			Assert.Equal("Anna,Bruno,Carla", Names(list));
			Assert.True(bound.IsSorted);
			Assert.Same(NameProp, bound.SortProperty);
			Assert.Equal(ListSortDirection.Ascending, bound.SortDirection);

			bound.ApplySort(NameProp, ListSortDirection.Descending);
			Assert.Equal("Carla,Bruno,Anna", Names(list));
			Assert.Equal(ListSortDirection.Descending, bound.SortDirection);
			// Each ApplySort raises one Reset, including a change of direction on the same
			// property.
			Assert.Equal("Reset,Reset", string.Join(",", events));

			bound.RemoveSort();
			Assert.False(bound.IsSorted);
			Assert.Null(bound.SortProperty);
			Assert.Empty(list.Comparer.Properties);
			// RemoveSort raises a third event and empties the comparer's key list.
			Assert.Equal(3, events.Count);
		}

		[Fact]
		public void BindingSortedList_SortedThroughAWinFormsBindingSource()
		{
			var list = new BindingSortedList<Person>(People());
			using (var source = new BindingSource { DataSource = list })
			{
				// BindingSource parses "Age DESC" and passes it to the list's
				// IBindingList.ApplySort, so Anna, who is 40, comes first.
				source.Sort = "Age DESC";

				Assert.True(source.IsSorted);
				Assert.Equal("Anna", ((Person)source[0]).Name);
				Assert.Equal(ListSortDirection.Descending, ((IBindingList)list).SortDirection);
			}
		}

		[Fact]
		public void BindingSortedList_MultipleOrderSortsBySeveralProperties()
		{
			var list = new BindingSortedList<Person>(People()) { MultipleOrder = true };
			IBindingList bound = list;

			bound.ApplySort(AgeProp, ListSortDirection.Ascending);
			bound.ApplySort(NameProp, ListSortDirection.Descending);
			Assert.Equal("Carla,Bruno,Anna", Names(list));

			bound.ApplySort(AgeProp, ListSortDirection.Descending);
			Assert.Equal(2, list.Comparer.Properties.Count);
			// Applying Age again with another direction updates its existing entry instead of
			// adding one. Age stays the first key, and Name Descending puts Carla before Bruno.
			Assert.Equal("Anna,Carla,Bruno", Names(list));
		}

		[Fact]
		public void BindingSortedList_FindByAProperty()
		{
			var people = People();
			// A null Name lets the next assertion show that Find passes over a null value without
			// throwing.
			people[1].Name = null;
			IBindingList list = new BindingSortedList<Person>(people);

			// Find returns the index of the first match: Bruno is at 2, the first person aged 30
			// is Carla at 0, and no match gives -1.
			Assert.Equal(2, list.Find(NameProp, "Bruno"));
			Assert.Equal(0, list.Find(AgeProp, 30));
			Assert.Equal(-1, list.Find(NameProp, "Nobody"));
		}

		[Fact]
		public void BindingSortedList_CreatedFromARuntimeType()
		{
			// The list's item type comes from the Type argument, not from the generic argument
			// object.
			var list = BindingSortedList<object>.CreateSortedBindingList(typeof(Person));

			Assert.IsType<BindingSortedList<Person>>(list);
		}

		[Fact]
		public void PropertyComparer_SortsBySeveralPropertiesAndFields()
		{
			var people = People();
			people[0].Town = "Roma";
			people[2].Town = "Bari";
			people[1].Name = null;
			var comparer = new PropertyComparer<Person>(new List<PropertyCompareInfo>
			{
				new PropertyCompareInfo("Age", ListSortDirection.Ascending),
				new PropertyCompareInfo("Town", ListSortDirection.Ascending)
			});

			people.Sort(comparer);
			// Carla and Bruno tie on Age, and Town Bari sorts before Roma, so Bruno comes first.
			// Anna, aged 40, comes last and shows as empty because her Name is null.
			Assert.Equal("Bruno,Carla,", Names(people));

			// a missing direction is descending; a null value is an empty string
			comparer.Properties.Clear();
			// Changing Properties changes the keys of the same comparer instance, so the next Sort
			// uses the new list.
			comparer.Properties.Add(new PropertyCompareInfo("Name"));
			people.Sort(comparer);
			Assert.Equal("Carla,Bruno,", Names(people));

			// against a number a null comes first
			people[0].Tag = 5;
			people[1].Tag = 3;
			// Anna's Tag is null, so she sorts before Bruno (3) and Carla (5).
			comparer.Properties[0] = new PropertyCompareInfo("Tag", ListSortDirection.Ascending);
			people.Sort(comparer);
			Assert.Equal(",Bruno,Carla", Names(people));
		}

		[Fact]
		public void PropertyComparer_AsAnUntypedComparer()
		{
			var comparer = new PropertyComparer<Person>(new List<PropertyCompareInfo> { new PropertyCompareInfo("Name", ListSortDirection.Ascending) });
			var people = new ArrayList(People());

			people.Sort(comparer);
			Assert.Equal("Anna,Bruno,Carla", Names(people.Cast<Person>()));
			// As an untyped comparer, two arguments that are not Person compare as 0 instead of
			// throwing.
			Assert.Equal(0, ((IComparer)comparer).Compare("a", "b"));
		}

		[Fact]
		public void PropertyComparer_RefusesWhatItCannotCompare()
		{
			var a = new Person("a", 1) { Tag = new object() };
			var b = new Person("b", 2) { Tag = new object() };

			// Assert.Throws matches the exact type. An unknown member name gives a plain
			// Exception, Tags holding plain objects give ArgumentException, and so does a Person
			// compared with an Employee.
			Assert.Throws<Exception>(() => new PropertyComparer<Person>(new List<PropertyCompareInfo> { new PropertyCompareInfo("Missing") }).Compare(a, b));
			Assert.Throws<ArgumentException>(() => new PropertyComparer<Person>(new List<PropertyCompareInfo> { new PropertyCompareInfo("Tag") }).Compare(a, b));
			Assert.Throws<ArgumentException>(() => new PropertyComparer<Person>().Compare(a, new Employee("c", 3)));
		}

		#endregion

		[Fact]
		public void ObservableList_RaisesAddReplaceRemoveAndReset()
		{
			var list = new ObservableList<string>();
			var events = new List<ListChangedEventArgs<string>>();
			list.ListChanged += (s, e) => events.Add(e);

			list.Add("a");
			list.Insert(0, "b");
			list[1] = "c";
			list.Remove("b");
			Assert.False(list.Remove("missing"));
			list.RemoveAt(0);
			list.Add("d");
			list.Clear();

			// Remove of a missing item returns false and raises no event. Clear raises a single
			// Reset, not one Remove per item.
			Assert.Equal("Add,Add,Replace,Remove,Remove,Add,Reset", string.Join(",", events.Select(e => e.Action)));
			Assert.Equal(new[] { "b" }, events[1].NewItems);
			Assert.Equal(0, events[1].NewItemsIndex);
			// After Insert(0, "b") the list is b,a, so setting [1] replaces "a" with "c" at index
			// 1.
			Assert.Equal(new[] { "c" }, events[2].NewItems);
			Assert.Equal(new[] { "a" }, events[2].OldItems);
			Assert.Equal(1, events[2].NewItemsIndex);
			Assert.Equal(1, events[2].OldItemsIndex);
			Assert.Equal(new[] { "b" }, events[3].OldItems);
			Assert.Equal(0, events[3].OldItemsIndex);
			// After "b" is removed, RemoveAt(0) removes "c".
			Assert.Equal(new[] { "c" }, events[4].OldItems);
			Assert.Empty(list);
		}

		[Fact]
		public void HashDoubleKey_WorksAsADictionaryKey()
		{
			var map = new Dictionary<HashDoubleKey<string>, int> { { new HashDoubleKey<string>("a", "b"), 1 } };

			Assert.Equal(1, map[new HashDoubleKey<string>("a", "b")]);
			// Keys compare part by part in order: swapped parts, or parts that only join to the
			// same text, make different keys. A null part throws ArgumentException.
			Assert.False(map.ContainsKey(new HashDoubleKey<string>("b", "a")));
			Assert.False(map.ContainsKey(new HashDoubleKey<string>("ab", "")));
			Assert.False(map.ContainsKey(new HashDoubleKey<string>("a", "c")));
			Assert.Throws<ArgumentException>(() => new HashDoubleKey<string>("a", null));
		}
	}
}
