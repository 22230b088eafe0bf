/*
 * Checks the object helpers: deep cloning, copying members between objects under different
 * settings, XML serialization in a chosen encoding, DBNull defaults, email validation, the MAC
 * address, and the parent process lookups. The nested types give each helper a specific case:
 * Person mixes properties, a nullable value, a nested object, an ICloneable member and a public
 * field; Folder adds a get-only property, an indexer and a field; Employee shares names with
 * Person but gives Age another type. NewPerson builds a new graph on each call, so no test sees
 * another's changes.
 */
using System;
using System.Diagnostics;
using System.Text;
using Braranex.Aves.RemoteTasks.LegacyTools;
using Braranex.Aves.RemoteTasks.LegacyTools.Utils;
using Braranex.SDK.CommonsUtils;
using Braranex.SDK.SystemInformations;
using Braranex.SDK.Validators;
using Xunit;

namespace Braranex.Tests
{
	// Objects (clone, copy of members, XML), validators, machine and processes
	public class ObjectsUtilsTests
	{
		[Serializable]
		public class Address
		{
			public string City { get; set; }
		}

		/// <summary>
		/// Clone returns a new Tag with the same value, so a copy that uses it gets a separate
		/// instance.
		/// </summary>
		[Serializable]
		public class Tag : ICloneable
		{
			public string Value { get; set; }

			public object Clone()
			{
				return new Tag { Value = Value };
			}
		}

		[Serializable]
		public class Person
		{
			public string Name { get; set; }
			public int? Age { get; set; }
			public Address Home { get; set; }
			public Tag Label { get; set; }
			public string Note;
		}

		/// <summary>
		/// The get-only FixedLabel and the indexer are members a copy cannot write, and the indexer
		/// reads Label.Value, which throws when Label is null.
		/// </summary>
		public class Folder
		{
			public Folder() { }
			public Folder(Tag fixedLabel) { FixedLabel = fixedLabel; }
			public Tag Label { get; set; }
			public Tag FixedLabel { get; }
			public Address Home { get; set; }
			public Address Work;
			public string this[int index] { get { return Label.Value; } set { } }
		}

		public class Employee
		{
			public string Name { get; set; }
			/// <summary>
			/// Age is long here but int? in Person, so no copy may match the two.
			/// </summary>
			public long Age { get; set; }
			public string Note;
		}

		private static Person NewPerson()
		{
			return new Person { Name = "Mario Rossi", Age = 42, Home = new Address { City = "Città di Castello" }, Label = new Tag { Value = "vip" }, Note = "nota" };
		}

		[Fact]
		public void CloneObject_GivesADeepCopy()
		{
			Person source = NewPerson();
			// The nested Address is a new instance with the same values, so the clone is deep.
			Person clone = ObjectsUtils.CloneObject(source);

			Assert.NotSame(source.Home, clone.Home);
			Assert.Equal("Città di Castello", clone.Home.City);
			Assert.Equal(42, clone.Age);
		}

		[Fact]
		public void CopyMembersTo_CopiesMembersOfSameNameAndType()
		{
			Employee employee = new Employee { Age = 7 };

			// With these two flags properties are copied and the Note field is not; Age stays 7
			// because its type differs, and the second call, with the flags swapped, copies the
			// field.
			ObjectsUtils.CopyMembersTo(NewPerson(), employee, true, false);
			Assert.Equal("Mario Rossi", employee.Name);
			Assert.Equal(7, employee.Age);
			Assert.Null(employee.Note);

			ObjectsUtils.CopyMembersTo(NewPerson(), employee, false, true);
			Assert.Equal("nota", employee.Note);
		}

		[Fact]
		public void CopyMembersOfSameTypeTo_CopiesValuesClonesAndNestedObjects()
		{
			Person source = NewPerson();
			Person copy = new Person();

			// With these settings, values and fields are copied, the ICloneable Label goes through
			// Clone, and the nested Address is rebuilt as a new instance.
			ObjectsUtils.CopyMembersOfSameTypeTo(source, copy, new CopyMembersSettingsInfo(0, true, true, false, false));

			Assert.Equal("Mario Rossi", copy.Name);
			Assert.Equal(42, copy.Age);
			Assert.Equal("nota", copy.Note);
			Assert.NotSame(source.Home, copy.Home);
			Assert.Equal("Città di Castello", copy.Home.City);
			Assert.NotSame(source.Label, copy.Label);
			Assert.Equal("vip", copy.Label.Value);
		}

		[Fact]
		public void CopyMembersOfSameTypeTo_SettingsOnNullsDepthAndTypes()
		{
			Person source = NewPerson();
			source.Name = null;
			Person copy = new Person { Name = "kept" };

			// With these settings the null source Name does not overwrite "kept", the Note field
			// is not copied, and copying stops one level down, so Home is created but its City
			// stays null.
			ObjectsUtils.CopyMembersOfSameTypeTo(source, copy, new CopyMembersSettingsInfo(1, true, false, true, false));
			Assert.Equal("kept", copy.Name);
			Assert.Null(copy.Note);
			Assert.NotNull(copy.Home);
			Assert.Null(copy.Home.City);

			Person other = new Person { Age = 1 };
			// This setting copies Age but leaves the Name string and the Home object unset.
			ObjectsUtils.CopyMembersOfSameTypeTo(NewPerson(), other, new CopyMembersSettingsInfo(0, true, false, false, true));
			Assert.Null(other.Name);
			Assert.Null(other.Home);
			Assert.Equal(42, other.Age);

			// Source and destination of different types are refused with ArgumentException.
			Assert.Throws<ArgumentException>(() => ObjectsUtils.CopyMembersOfSameTypeTo(NewPerson(), new Employee(), new CopyMembersSettingsInfo()));

			// null members of the source empty the destination's; indexers and read-only members with nowhere to copy are passed over
			Folder emptied = new Folder { Label = new Tag(), Home = new Address(), Work = new Address() };
			// Here the null members of the source do overwrite the destination's; FixedLabel,
			// which has no setter, stays null, and the indexer is skipped without being read.
			ObjectsUtils.CopyMembersOfSameTypeTo(new Folder(new Tag { Value = "fixed" }), emptied, new CopyMembersSettingsInfo(0, true, true, false, false));
			Assert.Null(emptied.Label);
			Assert.Null(emptied.Home);
			Assert.Null(emptied.Work);
			Assert.Null(emptied.FixedLabel);
		}

		[Fact]
		public void Xml_ToAndFromAnInstanceInTheAskedEncoding()
		{
			// Encoding.Unicode gives a utf-16 declaration, and the text reads back to an equal
			// graph.
			string xml = ObjectsUtils.ConvertToXML(NewPerson(), false, Encoding.Unicode);

			Assert.StartsWith("<?xml version=\"1.0\" encoding=\"utf-16\"?>", xml);
			Person back = ObjectsUtils.GetInstanceFromXML<Person>(xml);
			Assert.Equal("Città di Castello", back.Home.City);
			Assert.Equal(42, back.Age);
		}

		[Fact]
		public void Xml_EncodingsRootAttributesAndErrors()
		{
			// Without an encoding the declaration is utf-8.
			Assert.StartsWith("<?xml version=\"1.0\" encoding=\"utf-8\"?>", ObjectsUtils.ConvertToXML(NewPerson()));

			// Code page 1252 is named in the declaration, compared ignoring case, and the accented
			// text comes through as written.
			string xml = ObjectsUtils.ConvertToXML(NewPerson(), false, true, Encoding.GetEncoding(1252));
			Assert.StartsWith("<?xml version=\"1.0\" encoding=\"Windows-1252\"?>", xml, StringComparison.OrdinalIgnoreCase);
			Assert.Contains("Città di Castello", xml);
			Assert.Contains("xmlns:xsi", ObjectsUtils.ConvertToXML(NewPerson(), true, false));

			// This pair of flags omits the declaration, so the root element comes first.
			string noDeclaration = ObjectsUtils.ConvertToXML(NewPerson(), true, true, Encoding.Unicode);
			Assert.StartsWith("<Person>", noDeclaration);

			// A type XmlSerializer cannot handle, such as Tuple, gives null, or an
			// InvalidOperationException when the last argument is true.
			Assert.Null(ObjectsUtils.ConvertToXML(Tuple.Create(1, 2), false));
			Assert.Throws<InvalidOperationException>(() => ObjectsUtils.ConvertToXML(Tuple.Create(1, 2), false, false, null, true));
		}

		[Fact]
		public void NotDbNull_GivesTheDefaultForNullAndDbNull()
		{
			// Both DBNull and null give the default, and any other value is returned as it is.
			Assert.Equal("n/d", ObjectsUtils.NotDbNull(DBNull.Value, "n/d"));
			Assert.Equal("n/d", ObjectsUtils.NotDbNull(null, "n/d"));
			Assert.Equal(5, ObjectsUtils.NotDbNull(5, 0));
		}

		[Theory]
		[InlineData("mario.rossi@example.com", true)]
		[InlineData("M.Rossi+aves@Mail.Example.IT", true)]
		[InlineData("mario.rossi@", false)]
		[InlineData("Mario Rossi <mario.rossi@example.com>", false)]
		[InlineData(" ", false)]
		[InlineData(null, false)]
		public void Validators_EmailAddress(string value, bool expected)
		{
			// A plus tag, subdomains and mixed case are accepted; a missing domain, a display-name
			// form, whitespace and null are not.
			Assert.Equal(expected, Commons.IsValidEmailAddress(value));
		}

		[Fact]
		public void Machine_MacAddressOfTheFirstInterfaceWithOne()
		{
			// The address is twelve upper-case hex digits with no separators.
			Assert.Matches("^[0-9A-F]{12}$", Machine.GetMACAddress());
		}

		[Fact]
		public void ParentProcessId_IsWindowsOnlyAndLegacyToolsFallBackToNoParent()
		{
			int pid = Process.GetCurrentProcess().Id;
			// Here GetParentProcessId throws, and the legacy tools wrapper turns that into an info
			// object marked NotAvailable with no connection ID.
			Assert.ThrowsAny<Exception>(() => ProcessesUtils.GetParentProcessId(pid));

			LegacyToolParentProcessInfo info = LegacyToolsUtils.GetParentProcessInfoFromParentProcess(pid);

			Assert.NotNull(info);
			Assert.False(info.ProcessIsAvailable);
			Assert.Equal(LegacyToolParentProcessInfo.ProcessTypes.NotAvailable, info.ProcessType);
			Assert.Null(info.AavesConnectionID);
		}
	}
}
