using System;
using System.Collections;
using System.Diagnostics;
using PrilaVia.Data;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Dao.Core
{
    /// <summary>
    /// Static helpers for list lookup and merging, emptiness tests over several types, and
    /// shortening text for display.
    /// </summary>
    public class TypeHelper
    {
        /// <summary>
        /// Searches first instance of the source object in the given list and return it.
        /// Then null is returned if now object was found
        /// </summary>
        /// <param name="searchInList">the list to be searched in</param>
        /// <param name="sourceObject">object to search for in the list</param>
        /// <returns>returns the instance of the found object or null if no object in the list could be found</returns>
        public static IValueObject MatchSourceInList(IList searchInList, IValueObject sourceObject)
        {
            // Matching is by Id only, so two different instances with the same Id count as the
            // same object; a null source throws.
            foreach (IValueObject foundObject in searchInList)
            {
                if (foundObject.Id.Equals(sourceObject.Id)) return foundObject;
            }
            return null;
        }

        /// <summary>
        /// Same lookup by a bare Id, for callers that hold no value object.
        /// </summary>
        public static IValueObject MatchSourceInList(IList searchInList, Guid id)
        {
            foreach (IValueObject foundObject in searchInList)
            {
                if (foundObject.Id.Equals(id)) return foundObject;
            }
            return null;
        }

        /// <summary>
        /// Adds each source object whose Id is not yet in the target, so the target gains no Id
        /// twice from this merge; the target itself is changed and returned. Duplicates inside the
        /// source are still added when their Id is absent from the target before the merge.
        /// </summary>
        public static IList MergeToList(IList target, IList source)
        {
            foreach (IValueObject sourceValueObject in source)
            {
                IValueObject searchObject = MatchSourceInList(target, sourceValueObject);
                if (searchObject == null)
                {
                    target.Add(sourceValueObject);
                }
            }
            return target;
        }

        /// <summary>
        /// Returns true if array is null or array does not contain any elements.
        /// </summary>
        /// <param name="array">the array to check if it is empty</param>
        /// <returns>true if the array is null or has no length, false if not</returns>
        [DebuggerStepThrough]
        public static bool IsEmpty(Array array)
        {
            return (array == null || array.Length == 0);
        }

        /// <summary>
        /// Returns true if collection is null or collection does not contain any elements.
        /// </summary>
        /// <param name="collection">the collection to check if it is empty</param>
        /// <returns>true if the collection is null or has no elements, false if not</returns>
        [DebuggerStepThrough]
        public static bool IsEmpty(ICollection collection)
        {
            return (collection == null || collection.Count == 0);
        }

        /// <summary>
        /// Returns true if enumerable is null or doesn't allow enumeration
        /// </summary>
        /// <param name="enumerable">collection to check if its empty</param>
        /// <returns>true if collection preferred enumerable is null or not able to enumerate</returns>
        [DebuggerStepThrough]
        public static bool IsEmpty(IEnumerable enumerable)
        {
            if (enumerable == null) return true;

            // An enumerable counts as empty when it yields no first element; only MoveNext is
            // called, so at most one element is read.
            IEnumerator enumerator = enumerable.GetEnumerator();

            return (enumerator == null || !enumerator.MoveNext());
        }

        /// <summary>
        /// Returns true if ArrayList is null or Arraylist does not contain any elements.
        /// </summary>
        /// <param name="al">the arraylist to check if it is empty</param>
        /// <returns>true if the arraylist is null or has no elements, false if not</returns>
        [DebuggerStepThrough]
        public static bool IsEmpty(ArrayList al)
        {
            return (al == null || al.Count == 0);
        }

        /// <summary>
        /// Returns true if guid is equal to Guid.Empty.
        /// </summary>
        /// <param name="guid">the guid to check if it is empty</param>
        /// <returns>Returns true if guid is equal to Guid.Empty</returns>
        [DebuggerStepThrough]
        public static bool IsEmpty(Guid guid)
        {
            return (guid == Guid.Empty);
        }

        /// <summary>
        /// Returns true if date is equal to DateTime.MinValue.
        /// </summary>
        /// <param name="date">the date to check if it is equal to DateTime.MinValue</param>
        /// <returns>Returns true if date is equal to DateTime.MinValue</returns>
        public static bool IsEmpty(DateTime date)
        {
            return (DateTime.MinValue.Equals(date));
        }

        /// <summary>
        /// Returns true if the string is null or has no characters.
        /// </summary>
        /// <param name="text">the string that needs to be tested</param>
        /// <returns>Returns true if the string is null or equal to String.Empty</returns>
        public static bool IsEmpty(string text)
        {
            return (text == null || text.Length == 0);
        }

        /// <summary>
        /// Marks the entity for insertion under a new Id; null stays null.
        /// </summary>
        public static T SetAsNew<T>(T entity) where T : class, IEntity
        {
            if (entity == null) return null;
            entity.Id = Guid.NewGuid();
            entity.IsNew = true;
            return entity;
        }

        /// <summary>
        /// Limits the width of the string and cuts of anything above
        /// </summary>
        /// <param name="size">width of string in characters</param>
        public static string Limit(string text, int size)
        {
            // A null text throws here. For size 10 and a 15-character text the result is the first
            // 6 characters plus " ...", so 10 in all; a size below 4 makes Substring throw once
            // the text is longer than size.
            if (text.Length <= size) return text;
            return text.Substring(0, size - 4) + " ...";
        }

        /// <summary>
        /// Save name is a name of the user. The user name is the login name of the user.
        /// In fact we need to store the possibility that a screen name is allowed.
        /// The save name should be contain "ScreenName (Loginname)"
        /// </summary>
        public static string SaveAsName(string userName, string logonName)
        {
            // With a screen name "Ann" and login "ann01" this gives "Ann (ann01)"; with no screen
            // name only the login is kept.
            if (!IsEmpty(userName)) return userName + " (" + logonName + ")";
            return logonName;
        }

        /// <summary>
        /// first cuts the message to the start of the first new line and returns it
        /// Only then in case that the text is still longer than size limits the 
        /// visible width.
        /// </summary>
        public static string LimitOneLine(string text, int size)
        {
            string s = text;
            int r = s.IndexOfAny(new char[] { '\n', '\r' });
            // The check is greater than zero, so a text that starts with a line break is not cut
            // here and goes to Limit whole.
            if (r > 0)
            {
                // The marker is added even when the first line is short, so "Hi\nthere" becomes
                // "Hi ..." before Limit applies.
                text = s.Substring(0, r).Trim('\n', '\r', ' ') + " ...";
            }
            return Limit(text, size);
        }
    }
}
