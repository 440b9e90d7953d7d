/*
 * Resolves Java class names from the com/salesforce/marketingcloud packages to managed .NET types
 * for the Android runtime's TypeManager. RegisterPackages hands TypeManager one package-name array
 * and one lookup-delegate array. The two are matched by position. When a Java name in one of those
 * packages needs a managed type, the matching lookup_* delegate is invoked. It builds its
 * package's "javaName:ManagedName" table on first use and passes it to Lookup, which resolves the
 * managed name with Type.GetType. Each table is cached in its own static field, so later lookups
 * in that package reuse it.
 */
using System;
using Android.Runtime;

namespace Java.Interop {
	/// <summary>
	/// Holds only static state and is never instantiated here; every member is reached through
	/// RegisterPackages and the delegates it registers.
	/// </summary>
	internal class __TypeRegistrations {

		/// <summary>
		/// One cached mapping table per registered package, each null until its lookup delegate
		/// first runs; entries have the form "java/slash/name:Managed.Dotted.Name".
		/// </summary>
		static string[] package_com_salesforce_marketingcloud_mappings;
		static string[] package_com_salesforce_marketingcloud_a_mappings;
		static string[] package_com_salesforce_marketingcloud_b_mappings;
		static string[] package_com_salesforce_marketingcloud_c_a_mappings;
		static string[] package_com_salesforce_marketingcloud_c_mappings;
		static string[] package_com_salesforce_marketingcloud_d_mappings;
		static string[] package_com_salesforce_marketingcloud_e_mappings;
		static string[] package_com_salesforce_marketingcloud_f_mappings;
		static string[] package_com_salesforce_marketingcloud_g_mappings;
		static string[] package_com_salesforce_marketingcloud_h_a_mappings;
		static string[] package_com_salesforce_marketingcloud_h_a_a_mappings;
		static string[] package_com_salesforce_marketingcloud_h_mappings;
		static string[] package_com_salesforce_marketingcloud_h_b_mappings;

		/// <summary>
		/// Call this before any lookup is needed: until it runs, TypeManager has no delegates for
		/// these packages and none of the tables below is ever built.
		/// </summary>
		public static void RegisterPackages ()
		{
			// The package array and the converter array must stay the same length and in the same
			// order, since entry i of one pairs with entry i of the other; adding a package means
			// adding a field, a lookup method and an entry at the same index in both arrays.
			TypeManager.RegisterPackages (
					new string[]{"com/salesforce/marketingcloud", "com/salesforce/marketingcloud/a", "com/salesforce/marketingcloud/b", "com/salesforce/marketingcloud/c/a", "com/salesforce/marketingcloud/c", "com/salesforce/marketingcloud/d", "com/salesforce/marketingcloud/e", "com/salesforce/marketingcloud/f", "com/salesforce/marketingcloud/g", "com/salesforce/marketingcloud/h/a", "com/salesforce/marketingcloud/h/a/a", "com/salesforce/marketingcloud/h", "com/salesforce/marketingcloud/h/b"},
					new Converter<string, Type>[]{new Converter<string, Type>(lookup_com_salesforce_marketingcloud_package), new Converter<string, Type>(lookup_com_salesforce_marketingcloud_a_package), new Converter<string, Type>(lookup_com_salesforce_marketingcloud_b_package), new Converter<string, Type>(lookup_com_salesforce_marketingcloud_c_a_package), new Converter<string, Type>(lookup_com_salesforce_marketingcloud_c_package), new Converter<string, Type>(lookup_com_salesforce_marketingcloud_d_package), new Converter<string, Type>(lookup_com_salesforce_marketingcloud_e_package), new Converter<string, Type>(lookup_com_salesforce_marketingcloud_f_package), new Converter<string, Type>(lookup_com_salesforce_marketingcloud_g_package), new Converter<string, Type>(lookup_com_salesforce_marketingcloud_h_a_package), new Converter<string, Type>(lookup_com_salesforce_marketingcloud_h_a_a_package), new Converter<string, Type>(lookup_com_salesforce_marketingcloud_h_package), new Converter<string, Type>(lookup_com_salesforce_marketingcloud_h_b_package)}
			);
		}

		/// <summary>
		/// Shared by every lookup_* method: returns the managed Type for javaType from the given
		/// table, or null when the table has no entry for it or the named type cannot be loaded.
		/// </summary>
		static Type Lookup (string[] mappings, string javaType)
		{
			// Finds the entry whose Java side equals javaType and yields its managed side; for
			// example, "com/salesforce/marketingcloud/d/a" against the d table gives
			// "Com.Salesforce.Marketingcloud.D.AA".
			var n = TypeManager.LookupTypeMapping (mappings, javaType);
			// A Java class absent from the table, such as one added to the package later, ends
			// here with null rather than an exception.
			if (n == null)
				return null;
			// The name carries no assembly part, so Type.GetType searches only the calling
			// assembly and the core library and returns null if neither holds the type.
			return Type.GetType (n);
		}

		/// <summary>
		/// Covers classes directly in com/salesforce/marketingcloud, including nested Java classes
		/// written with '$'.
		/// </summary>
		static Type lookup_com_salesforce_marketingcloud_package (string klass)
		{
			// Lazy build: the array is allocated only on the first lookup in this package; if two
			// threads see null together, each builds an array with identical entries and the last
			// assignment is kept.
			if (package_com_salesforce_marketingcloud_mappings == null) {
				// Managed names need not mirror the Java nesting:
				// "MCLogListener$AndroidLogListener" maps to the single flat name
				// "MCLogListenerAndroidLogListener", while "b$b" keeps its nesting under BB.
				package_com_salesforce_marketingcloud_mappings = new string[]{"com/salesforce/marketingcloud/a:Com.Salesforce.Marketingcloud.AA", "com/salesforce/marketingcloud/b:Com.Salesforce.Marketingcloud.BB", "com/salesforce/marketingcloud/b$b:Com.Salesforce.Marketingcloud.BB/BBB", "com/salesforce/marketingcloud/f:Com.Salesforce.Marketingcloud.FF", "com/salesforce/marketingcloud/h:Com.Salesforce.Marketingcloud.HH", "com/salesforce/marketingcloud/i:Com.Salesforce.Marketingcloud.II", "com/salesforce/marketingcloud/MCLogListener$AndroidLogListener:Com.Salesforce.Marketingcloud.MCLogListenerAndroidLogListener", "com/salesforce/marketingcloud/MCLogListener$Companion:Com.Salesforce.Marketingcloud.MCLogListenerCompanion"};
			}
			return Lookup (package_com_salesforce_marketingcloud_mappings, klass);
		}

		/// <summary>
		/// Table of 2 classes; a name such as "com/salesforce/marketingcloud/a/c" has no entry and
		/// resolves to null.
		/// </summary>
		static Type lookup_com_salesforce_marketingcloud_a_package (string klass)
		{
			if (package_com_salesforce_marketingcloud_a_mappings == null) {
				package_com_salesforce_marketingcloud_a_mappings = new string[]{"com/salesforce/marketingcloud/a/a:Com.Salesforce.Marketingcloud.A.AA", "com/salesforce/marketingcloud/a/b:Com.Salesforce.Marketingcloud.A.BB"};
			}
			return Lookup (package_com_salesforce_marketingcloud_a_mappings, klass);
		}

		/// <summary>
		/// Table of 3 classes; there is no entry for b/b, so that name resolves to null.
		/// </summary>
		static Type lookup_com_salesforce_marketingcloud_b_package (string klass)
		{
			if (package_com_salesforce_marketingcloud_b_mappings == null) {
				package_com_salesforce_marketingcloud_b_mappings = new string[]{"com/salesforce/marketingcloud/b/a:Com.Salesforce.Marketingcloud.B.AA", "com/salesforce/marketingcloud/b/c:Com.Salesforce.Marketingcloud.B.CC", "com/salesforce/marketingcloud/b/d:Com.Salesforce.Marketingcloud.B.DD"};
			}
			return Lookup (package_com_salesforce_marketingcloud_b_mappings, klass);
		}

		/// <summary>
		/// Registered before the c package, each package name having its own table; c/a/a resolves
		/// here and not through the c table.
		/// </summary>
		static Type lookup_com_salesforce_marketingcloud_c_a_package (string klass)
		{
			if (package_com_salesforce_marketingcloud_c_a_mappings == null) {
				package_com_salesforce_marketingcloud_c_a_mappings = new string[]{"com/salesforce/marketingcloud/c/a/a:Com.Salesforce.Marketingcloud.C.A.AA", "com/salesforce/marketingcloud/c/a/e:Com.Salesforce.Marketingcloud.C.A.EE", "com/salesforce/marketingcloud/c/a/f:Com.Salesforce.Marketingcloud.C.A.FF"};
			}
			return Lookup (package_com_salesforce_marketingcloud_c_a_mappings, klass);
		}

		/// <summary>
		/// Only c/f and c/g are listed; other class names in this package resolve to null.
		/// </summary>
		static Type lookup_com_salesforce_marketingcloud_c_package (string klass)
		{
			if (package_com_salesforce_marketingcloud_c_mappings == null) {
				package_com_salesforce_marketingcloud_c_mappings = new string[]{"com/salesforce/marketingcloud/c/f:Com.Salesforce.Marketingcloud.C.FF", "com/salesforce/marketingcloud/c/g:Com.Salesforce.Marketingcloud.C.GG"};
			}
			return Lookup (package_com_salesforce_marketingcloud_c_mappings, klass);
		}

		/// <summary>
		/// Smallest tables: this one and h/b each hold a single entry.
		/// </summary>
		static Type lookup_com_salesforce_marketingcloud_d_package (string klass)
		{
			if (package_com_salesforce_marketingcloud_d_mappings == null) {
				package_com_salesforce_marketingcloud_d_mappings = new string[]{"com/salesforce/marketingcloud/d/a:Com.Salesforce.Marketingcloud.D.AA"};
			}
			return Lookup (package_com_salesforce_marketingcloud_d_mappings, klass);
		}

		/// <summary>
		/// Four consecutive classes, a through d.
		/// </summary>
		static Type lookup_com_salesforce_marketingcloud_e_package (string klass)
		{
			if (package_com_salesforce_marketingcloud_e_mappings == null) {
				package_com_salesforce_marketingcloud_e_mappings = new string[]{"com/salesforce/marketingcloud/e/a:Com.Salesforce.Marketingcloud.E.AA", "com/salesforce/marketingcloud/e/b:Com.Salesforce.Marketingcloud.E.BB", "com/salesforce/marketingcloud/e/c:Com.Salesforce.Marketingcloud.E.CC", "com/salesforce/marketingcloud/e/d:Com.Salesforce.Marketingcloud.E.DD"};
			}
			return Lookup (package_com_salesforce_marketingcloud_e_mappings, klass);
		}

		/// <summary>
		/// Lists g, i, l and m; a lookup for f/h falls through to null.
		/// </summary>
		static Type lookup_com_salesforce_marketingcloud_f_package (string klass)
		{
			if (package_com_salesforce_marketingcloud_f_mappings == null) {
				package_com_salesforce_marketingcloud_f_mappings = new string[]{"com/salesforce/marketingcloud/f/g:Com.Salesforce.Marketingcloud.F.GG", "com/salesforce/marketingcloud/f/i:Com.Salesforce.Marketingcloud.F.II", "com/salesforce/marketingcloud/f/l:Com.Salesforce.Marketingcloud.F.LL", "com/salesforce/marketingcloud/f/m:Com.Salesforce.Marketingcloud.F.MM"};
			}
			return Lookup (package_com_salesforce_marketingcloud_f_mappings, klass);
		}

		/// <summary>
		/// Largest table here, 17 entries; it is built in one allocation on the first lookup,
		/// whichever class is asked for.
		/// </summary>
		static Type lookup_com_salesforce_marketingcloud_g_package (string klass)
		{
			if (package_com_salesforce_marketingcloud_g_mappings == null) {
				package_com_salesforce_marketingcloud_g_mappings = new string[]{"com/salesforce/marketingcloud/g/a:Com.Salesforce.Marketingcloud.G.AA", "com/salesforce/marketingcloud/g/b:Com.Salesforce.Marketingcloud.G.BB", "com/salesforce/marketingcloud/g/c:Com.Salesforce.Marketingcloud.G.CC", "com/salesforce/marketingcloud/g/g:Com.Salesforce.Marketingcloud.G.GG", "com/salesforce/marketingcloud/g/h:Com.Salesforce.Marketingcloud.G.HH", "com/salesforce/marketingcloud/g/j:Com.Salesforce.Marketingcloud.G.JJ", "com/salesforce/marketingcloud/g/k:Com.Salesforce.Marketingcloud.G.KK", "com/salesforce/marketingcloud/g/l:Com.Salesforce.Marketingcloud.G.LL", "com/salesforce/marketingcloud/g/m:Com.Salesforce.Marketingcloud.G.MM", "com/salesforce/marketingcloud/g/n:Com.Salesforce.Marketingcloud.G.NN", "com/salesforce/marketingcloud/g/o:Com.Salesforce.Marketingcloud.G.OO", "com/salesforce/marketingcloud/g/p:Com.Salesforce.Marketingcloud.G.PP", "com/salesforce/marketingcloud/g/q:Com.Salesforce.Marketingcloud.G.QQ", "com/salesforce/marketingcloud/g/r:Com.Salesforce.Marketingcloud.G.RR", "com/salesforce/marketingcloud/g/s:Com.Salesforce.Marketingcloud.G.SS", "com/salesforce/marketingcloud/g/t:Com.Salesforce.Marketingcloud.G.TT", "com/salesforce/marketingcloud/g/u:Com.Salesforce.Marketingcloud.G.UU"};
			}
			return Lookup (package_com_salesforce_marketingcloud_g_mappings, klass);
		}

		/// <summary>
		/// Twelve entries, with no entry for h/a/c, so that name returns null.
		/// </summary>
		static Type lookup_com_salesforce_marketingcloud_h_a_package (string klass)
		{
			if (package_com_salesforce_marketingcloud_h_a_mappings == null) {
				package_com_salesforce_marketingcloud_h_a_mappings = new string[]{"com/salesforce/marketingcloud/h/a/a:Com.Salesforce.Marketingcloud.H.A.AA", "com/salesforce/marketingcloud/h/a/b:Com.Salesforce.Marketingcloud.H.A.BB", "com/salesforce/marketingcloud/h/a/d:Com.Salesforce.Marketingcloud.H.A.DD", "com/salesforce/marketingcloud/h/a/e:Com.Salesforce.Marketingcloud.H.A.EE", "com/salesforce/marketingcloud/h/a/f:Com.Salesforce.Marketingcloud.H.A.FF", "com/salesforce/marketingcloud/h/a/g:Com.Salesforce.Marketingcloud.H.A.GG", "com/salesforce/marketingcloud/h/a/h:Com.Salesforce.Marketingcloud.H.A.HH", "com/salesforce/marketingcloud/h/a/i:Com.Salesforce.Marketingcloud.H.A.II", "com/salesforce/marketingcloud/h/a/j:Com.Salesforce.Marketingcloud.H.A.JJ", "com/salesforce/marketingcloud/h/a/k:Com.Salesforce.Marketingcloud.H.A.KK", "com/salesforce/marketingcloud/h/a/l:Com.Salesforce.Marketingcloud.H.A.LL", "com/salesforce/marketingcloud/h/a/m:Com.Salesforce.Marketingcloud.H.A.MM"};
			}
			return Lookup (package_com_salesforce_marketingcloud_h_a_mappings, klass);
		}

		/// <summary>
		/// Deepest package, h/a/a, with eleven classes a through k; its table is separate from the
		/// h/a table registered just before it.
		/// </summary>
		static Type lookup_com_salesforce_marketingcloud_h_a_a_package (string klass)
		{
			if (package_com_salesforce_marketingcloud_h_a_a_mappings == null) {
				package_com_salesforce_marketingcloud_h_a_a_mappings = new string[]{"com/salesforce/marketingcloud/h/a/a/a:Com.Salesforce.Marketingcloud.H.A.A.AA", "com/salesforce/marketingcloud/h/a/a/b:Com.Salesforce.Marketingcloud.H.A.A.BB", "com/salesforce/marketingcloud/h/a/a/c:Com.Salesforce.Marketingcloud.H.A.A.CC", "com/salesforce/marketingcloud/h/a/a/d:Com.Salesforce.Marketingcloud.H.A.A.DD", "com/salesforce/marketingcloud/h/a/a/e:Com.Salesforce.Marketingcloud.H.A.A.EE", "com/salesforce/marketingcloud/h/a/a/f:Com.Salesforce.Marketingcloud.H.A.A.FF", "com/salesforce/marketingcloud/h/a/a/g:Com.Salesforce.Marketingcloud.H.A.A.GG", "com/salesforce/marketingcloud/h/a/a/h:Com.Salesforce.Marketingcloud.H.A.A.HH", "com/salesforce/marketingcloud/h/a/a/i:Com.Salesforce.Marketingcloud.H.A.A.II", "com/salesforce/marketingcloud/h/a/a/j:Com.Salesforce.Marketingcloud.H.A.A.JJ", "com/salesforce/marketingcloud/h/a/a/k:Com.Salesforce.Marketingcloud.H.A.A.KK"};
			}
			return Lookup (package_com_salesforce_marketingcloud_h_a_a_mappings, klass);
		}

		/// <summary>
		/// Registered after h/a and h/a/a; the lookup delegate for this package sees only its own
		/// three entries.
		/// </summary>
		static Type lookup_com_salesforce_marketingcloud_h_package (string klass)
		{
			if (package_com_salesforce_marketingcloud_h_mappings == null) {
				package_com_salesforce_marketingcloud_h_mappings = new string[]{"com/salesforce/marketingcloud/h/b:Com.Salesforce.Marketingcloud.H.BB", "com/salesforce/marketingcloud/h/f:Com.Salesforce.Marketingcloud.H.FF", "com/salesforce/marketingcloud/h/j:Com.Salesforce.Marketingcloud.H.JJ"};
			}
			return Lookup (package_com_salesforce_marketingcloud_h_mappings, klass);
		}

		/// <summary>
		/// Last registered package; its single entry resolves h/b/a to the managed H.B.AA type.
		/// </summary>
		static Type lookup_com_salesforce_marketingcloud_h_b_package (string klass)
		{
			if (package_com_salesforce_marketingcloud_h_b_mappings == null) {
				package_com_salesforce_marketingcloud_h_b_mappings = new string[]{"com/salesforce/marketingcloud/h/b/a:Com.Salesforce.Marketingcloud.H.B.AA"};
			}
			return Lookup (package_com_salesforce_marketingcloud_h_b_mappings, klass);
		}
	}
}
