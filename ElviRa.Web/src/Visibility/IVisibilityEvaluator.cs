/*
 * Initialize receives the manager, meta model, profile and a map; the other calls each take an
 * untyped object to test, evaluate, show or hide.
 */
using System;
using System.Collections;
using ElviRa.Profile;
using ElviRa.Meta;
using ElviRa.Web.UIMeta;

namespace ElviRa.Web.Visibility
{
	public interface IVisibilityEvaluator
	{
		void Initialize( IVisibilityManager manager, IMetaModel meta, IProfile config, IDictionary map );
		bool CanEvaluate( Object obj );
		bool Evaluate( Object obj );
		void Show( Object obj );
		void Hide( Object obj );
	}
}
