using System;
using System.Collections.Generic;

namespace ElviRa.ServiceLocator
{
  /// <summary>
  /// Interface that defines the methods and properties that a Resolver must implement.
  /// </summary>
  public interface IResolver
  {
    /// <summary>
    /// Resolve a component.
    /// </summary>
    /// <typeparam name="T">The type of the component to resolve.</typeparam>
    /// <returns>The resolved component.</returns>
    T Resolve<T>() where T : class;

    /// <summary>
    /// Resolve a component by name.
    /// </summary>
    /// <typeparam name="T">The type of the component to resolve.</typeparam>
    /// <param name="name">The registered name of the component to resolve.</param>
    /// <returns>The resolved component.</returns>
    T Resolve<T>(string name) where T : class;

    /// <summary>
    /// Resolves a component for a specific runtime type.
    /// </summary>
    /// <typeparam name="T">The type being resolved.</typeparam>
    /// <param name="subType">The subtype to resolve.</param>
    /// <returns>The resolved component.</returns>
    T Resolve<T>(Type subType) where T : class;

    /// <summary>
    /// Resolve all the components that are of a given type.
    /// </summary>
    /// <typeparam name="T">The type to resolve.</typeparam>
    /// <returns>An IList containing the resolved components.</returns>
    IList<T> ResolveAll<T>() where T : class;

    /// <summary>
    /// Sets the arguments used to build the instance on the next call to <see cref="Resolve{T}" /> or <see cref="ResolveAll{T}" />.
    /// </summary>
    /// <param name="argType">The runtime type definitions of the arguments.</param>
    /// <param name="a">An array of argument values.</param>
    /// <returns>Itself, for fluid calls.</returns>
    IResolver With(Type argType, object a);
  }
}
