/*
 * Type tests: whether a type lies within ElviRa.Web or outside it, whether it is an ElviRa module,
 * and whether it implements the reference type T.
 */
using System;
using System.Web.Mvc;

namespace ElviRa.Web.Framework {
    public interface ITypeDefinition {
        bool IsWithinElviRaWeb(Type type);
        bool IsNotWithinElviRaWeb(Type type);
        bool IsElviRaModule(Type type);
        bool Implements<T>(Type type) where T : class;
    }
}
