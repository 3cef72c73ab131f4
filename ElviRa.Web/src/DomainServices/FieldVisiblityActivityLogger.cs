/*
 * Records changes to a field's visibility in a scheme as activity-stream entries. SaveActivity
 * only posts a message to the background thread. The Log handler, registered in the constructor,
 * later builds one Activity and writes it to both the scheme's and the member's streams in a
 * single committed batch.
 */
using System;
using ElviRa.EventStore.ActivityStreams;
using ElviRa.EventStore.MetaStream;
using ElviRa.Localization;
using ElviRa.ServiceLocator;
using ElviRa.Utility.Threadsafe;
using ElviRa.Web.Models;

namespace ElviRa.Web.DomainServices
{
    public class FieldVisiblityActivityLogger : BaseHandler, IFieldVisiblityActivityLogger
    {
        /// <summary>
        /// Stamped into every activity header as SourceGUID, so entries written here can be told
        /// apart from entries from other sources.
        /// </summary>
        static readonly Guid FieldVisiblitySource = new Guid("2894935e-6bee-41a6-9c39-78da7dda9b41");

        private readonly BackgroundThread _background;

        public FieldVisiblityActivityLogger(BackgroundThread background)
        {
            _background = background;
            // Registering in the constructor ties Log to FieldVisiblityMessage before SaveActivity
            // on this instance can post one.
            _background.Register<FieldVisiblityMessage>(Log);
        }

        public void SaveActivity(Oid memberOid, Oid schemeOid, IAttributeDefinition attributeDef, bool visible)
        {
            _background.Post(new FieldVisiblityMessage
            {
                MemberOid = memberOid,
                SchemeOid = schemeOid,
                AttributeDef = attributeDef,
                Visible = visible
            });
        }

        private void Log(FieldVisiblityMessage message)
        {
            var resolver = Locator.Resolve<ILocalizerResolver>();
            var attrDefName = resolver.Resolve("ActivityStream'DisplayComment'" + message.AttributeDef.DisplayName);
            var verb = Verb.Updated;
            var actor = GetActor(message.MemberOid.Token);
            var activityObj = GetActivityObject(message.SchemeOid);
            var activity = new Activity
            {
                Body = new ActivityBody
                {
                    verb = verb,
                    time = DateTime.UtcNow,
                    actor = actor,
                    @object = activityObj,
                    target = { new Change
                        {
                            Name = attrDefName,
                            Verb = ChangeVerb.Set.ToString(),
                            NewValue = message.Visible.ToString(),
                            OldValue = (!message.Visible).ToString(),
                            Summary = string.Format("{0} was {1} to '{2}'", attrDefName, ChangeVerb.Set, message.Visible)
                        }
                    },
                    summary = string.Format("{0} {1} {2} '{3}'", actor.displayName, verb, resolver.Resolve(message.SchemeOid.AssetType.DisplayName), activityObj.displayName)
                },
                Headers = new ActivityHeaders
                {
                    Version = 1,
                    SourceGUID = FieldVisiblitySource
                }
            };
            // The same activity is added under both tokens and committed together, so it appears
            // in the scheme's stream and in the member's stream.
            var streamManager = Locator.Resolve<StreamBatch>();
            streamManager.AddToStream(message.SchemeOid.Token, activity);
            streamManager.AddToStream(message.MemberOid.Token, activity);
            streamManager.Commit();
        }
    }
}
