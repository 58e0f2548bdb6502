/*
 * Comparer that delegates to x.CompareTo(y), so a null x throws.
 */
using System;
using System.Collections.Generic;

namespace ObveVan.DALROTO.Objects
{
	public class RegistryObjectSorter : IComparer<RegistryObject>
	{
		public int Compare(RegistryObject x, RegistryObject y)
		{
			return x.CompareTo(y);
		}
	}
}
