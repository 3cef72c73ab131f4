/*
 * Provides two view model builders for conversations. The speaker builder wraps a member in a
 * ConversationSpeakerViewModel. The stream builder asks the stream service for a page of
 * conversations and turns each one into a ConversationViewModel using the shared factory. It then
 * combines those with the speaker and the conversation config into a MyStreamViewModel.
 */
using ElviRa.DocumentStorage;
using ElviRa.ServiceLocator;
using static ElviRa.Services;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Models;
using ElviRa.Web.Models.Conversations;
using ElviRa.Web.Util;

namespace ElviRa.Web.ModelBuilders.Conversations
{
    public class ConversationSpeakerViewModelBuilder : IBuildAViewModel<ConversationSpeakerViewModel>
    {
        private readonly Models.Member _input;

        public ConversationSpeakerViewModelBuilder(Models.Member input)
        {
            _input = input;
        }

        public ConversationSpeakerViewModel Build()
        {
            return new ConversationSpeakerViewModel(_input);
        }
    }

    public class MyStreamViewModelBuilder : IBuildAViewModel<MyStreamViewModel>
    {
        private readonly ConversationSpeakerViewModel _speaker;
        private readonly IStreamService _streamService;
        private readonly ExpressionViewModelFactory _vmFactory;
        private readonly StreamRequest<Conversation> _request;
        private readonly object _conversationsConfig;

        public MyStreamViewModelBuilder(ConversationSpeakerViewModel speaker, IStreamService streamService, ExpressionViewModelFactory vmFactory, StreamRequest<Conversation> request, object conversationsConfig)
        {
            _speaker = speaker;
            _streamService = streamService;
            _vmFactory = vmFactory;
            _request = request;
            _conversationsConfig = conversationsConfig;
        }

        public MyStreamViewModel Build()
        {
            // Transform turns each conversation of the page into a view model, and every one uses
            // the same factory instance.
            var posts = _streamService.PagedStream(_request).Transform(con => { return new ConversationViewModel(con, _vmFactory); });

            // Because the config is cast to dynamic, the MyStreamViewModel constructor overload is
            // chosen at run time from the object's actual type.
            return new MyStreamViewModel(_speaker, posts, (dynamic)_conversationsConfig);
        }
    }
}
