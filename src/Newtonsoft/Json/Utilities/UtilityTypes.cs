/*
 * Delegates for creating instances and for calling methods with argument arrays, plus list and
 * dictionary interfaces that expose the underlying object they wrap.
 */
using System.Collections;

namespace Newtonsoft.Json.Utilities
{
    internal delegate T Creator<T>();

    public delegate object D1();

    internal interface IWrappedCollection : IList
    {
        object UnderlyingCollection { get; }
    }

    internal interface IWrappedDictionary : IDictionary
    {
        object UnderlyingDictionary { get; }
    }

    internal interface IWrappedList : IList
    {
        object UnderlyingList { get; }
    }

    internal delegate TResult MethodCall<T, TResult>(T target, params object[] args);
}
