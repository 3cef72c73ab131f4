/*
 * Wraps an object so the caller can choose the endowment type later: Endow stores the object, and
 * With<TOutput> runs the EndowWith extension on it.
 */
using ElviRa.Utility;
using ElviRa.Utility.Extensions;

namespace ElviRa.ServiceLocator
{
	public class EndowWithObject<TInput> : IEndowmentObject<TInput>
	{
		public EndowWithObject(TInput objectToEndow)
		{
			ObjectToEndow = objectToEndow;
		}

		public TInput ObjectToEndow { get; private set; }

		public TOutput With<TOutput>() where TOutput : class
		{
			return ObjectToEndow.EndowWith<TOutput>();
		}
	}

	public class EndowWithService : IEndowObjects
	{
		public IEndowmentObject<TInput> Endow<TInput>(TInput objectToEndow)
		{
			return new EndowWithObject<TInput>(objectToEndow);
		}
	}
}
