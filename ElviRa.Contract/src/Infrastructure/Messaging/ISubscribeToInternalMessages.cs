/*
 * Registers a handler by its Type, not an instance, for messages of type T.
 */
using System;
using ElviRa.Contract.Domain.Events;

namespace ElviRa.Infrastructure.Messaging
{
    public interface ISubscribeToInternalMessages
    {
        void Subscribe<T>(Type handlerType) where T : class;
    }
}
