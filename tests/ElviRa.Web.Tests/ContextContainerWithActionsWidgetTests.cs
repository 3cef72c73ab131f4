/*
 * Renders ContextContainerWithActionsWidget for a story named Login and checks its HTML. Render
 * sets up a mocked locator with a localizer and a context manager pointing at the story, writes
 * the story into the widget's private _asset field, then Container.Html runs child creation,
 * pre-render and rendering of the children. ValidateRules is overridden so each test chooses
 * whether the rules pass.
 */
using System;
using System.IO;
using System.Reflection;
using System.Web.UI;
using ElviRa.Profile;
using ElviRa.Web.Config;
using ElviRa.Web.Controls;
using ElviRa.Web.Util;
using Moq;
using Xunit;

namespace ElviRa.Web.Tests {
	/// <summary>The edit popup's container, built at pre-render around its title and footer, for a story.</summary>
	public class ContextContainerWithActionsWidgetTests {
		class Container : ContextContainerWithActionsWidget {
			readonly IProfile _config;
			readonly bool _rulesPass;
			public Container(IProfile config, bool rulesPass) { _config = config; _rulesPass = rulesPass; }
			public override IProfile Config { get { return _config; } }
			protected override bool ValidateRules() { return _rulesPass; }

			/// <summary>
			/// Runs the page steps in their usual order: children must exist before pre-render
			/// builds around them, and only then is the result rendered.
			/// </summary>
			public string Html() {
				InternalCreateChildControls();
				InternalOnPreRender(EventArgs.Empty);
				var html = new StringWriter();
				RenderChildren(new HtmlTextWriter(html));
				return html.ToString();
			}
		}

		static string Render(bool rulesPass) {
			var r = Env.UseLocator();
			var story = new StandardAsset(Oid.FromToken("Story:1", Env.Meta));
			story.LoadAttribute(Env.Meta.GetAttributeDefinition("Story.Name"), "Login");
			r.Setup(x => x.Resolve<ILocalizer>()).Returns(new Mock<ILocalizer>().Object);
			var context = new Mock<IContextManager>();
			context.Setup(c => c.AssetContext).Returns(story.Oid);
			r.Setup(x => x.Resolve<IContextManager>()).Returns(context.Object);
			// DefaultValue.Mock makes members that are not set up return mocks, so the nested
			// p["ForceValue"].Value can be set up in one expression.
			var config = new Mock<IProfile> { DefaultValue = DefaultValue.Mock };
			config.Setup(p => p["ForceValue"].Value).Returns("Context/AssetContext");
			var widget = new Container(config.Object, rulesPass);
			typeof(ContextContainerWithActionsWidget).GetField("_asset", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(widget, story);
			return widget.Html();
		}

		// The story type has no Number attribute: the title is the name alone.
		[Fact]
		public void TitleOfAnAssetWithoutNumberIsItsName() {
			Assert.Contains("Login", Render(true));
		}

		// The container's content is built only when its rules pass.
		[Fact]
		public void AFailedRuleKeepsTheContentOut() {
			Assert.Contains("class=\"container\"", Render(true));
			Assert.DoesNotContain("class=\"container\"", Render(false));
		}
	}
}
