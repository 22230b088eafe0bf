/*
 * Describes a disposable link between one named property of an object and the reflection methods
 * that get and set it.
 */
using System;
using System.Reflection;

namespace Braranex.SDK.Dynamic.Model
{
    public interface IGetSetInvoker : IDisposable
    {
        object ReferenceClass { get; }

        string PropertyName { get; }

        MethodInfo GetMethod { get; }

        MethodInfo SetMethod { get; }
    }
}
