using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Talvoto.BeatMyTeam.XF.Extensions
{
    public static class ObservableCollectionSortExtension
  {
    /// <summary>
    /// Rearranges the items with Move, so bound views see moves rather than a reset. With duplicate
    /// items, the first match at or after the current position is moved.
    /// </summary>
    public static void Sort<T>(this ObservableCollection<T> collection, Comparison<T> comparison)
    {
      var sortableList = new List<T>(collection);
      sortableList.Sort(comparison);

      for (int i = 0; i < sortableList.Count; i++)
      {
        int j = i;
        while (!EqualityComparer<T>.Default.Equals(collection[j], sortableList[i])) j++;
        collection.Move(j, i);
      }
    }
  }
}
