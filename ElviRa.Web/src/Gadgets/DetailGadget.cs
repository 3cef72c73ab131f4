/*
 * Renders a detail view whose mode comes from a "Mode" parameter or, failing that, the configured
 * default. It lazily builds a matching sub-gadget and shows either that sub-gadget with
 * mode-specific title-bar and footer buttons, or an empty note. Mode and SubGadget are computed on
 * first read and cached, so Parameters must already be filled by then. Each button hooks a client
 * call to V1.Gadgets.Detail.Save or Mode, passing the gadget ID and a target mode name. A static
 * helper separately builds a JSON configuration for a modal dialog.
 */
using System;
using System.Web.UI;
using ElviRa.Utility.Extensions;
using ElviRa.Web.Controls;
using ElviRa.Web.Settings;
using ElviRa.Web.Util;

namespace ElviRa.Web.Gadgets {
	[Settings(typeof(DetailSettings))]
	public class DetailGadget : BaseGadget {
		protected IDetailSettings Settings { get { return (IDetailSettings) base.Settings; } }

		public override bool DefaultTitleBarVisible { get { return SubGadget.TitleBarVisible; } }

		private ModeType? _defaultmode;
		/// <summary>
		/// Parsed once from settings. A null or empty setting yields Empty; any other text goes to
		/// Enum.Parse, which is case-sensitive and throws on unknown names. For example, "Edit"
		/// becomes ModeType.Edit.
		/// </summary>
		private ModeType DefaultMode {
			get {
				if (!this._defaultmode.HasValue) {
					var modeString = Settings.DefaultMode;
					this._defaultmode = string.IsNullOrEmpty(modeString) ? ModeType.Empty : (ModeType)Enum.Parse(typeof(ModeType), modeString);
				}
				return this._defaultmode.Value;
			}
		}

		private ModeType? _mode;
		/// <summary>
		/// A "Mode" parameter overrides the default, but only a null parameter falls back. An empty
		/// string still reaches Enum.Parse and throws. The result is cached, so later changes to
		/// Parameters["Mode"] have no effect.
		/// </summary>
		internal ModeType Mode {
			get {
				if (!this._mode.HasValue) {
					var overrideMode = (string)Parameters["Mode"];
					this._mode = overrideMode == null ? DefaultMode : (ModeType) Enum.Parse(typeof(ModeType), overrideMode);
				}
				return this._mode.Value;
			}
		}

		/// <summary>
		/// Members are parsed by name from settings and parameters, so renaming one changes which
		/// strings are accepted.
		/// </summary>
		internal enum ModeType { Empty, ViewOnly, View, Add, AddOne, Edit, QuickEdit, QuickView }

		protected override IRenderable CreateHeader() {
			return TitleBar;
		}

		/// <summary>
		/// Only acts when the sub-gadget shows a title bar. An Empty mode or an invalid sub-gadget
		/// gets just the localized EmptyTitle, if one is set; otherwise header links are added and
		/// the sub-gadget and base adjust the bar.
		/// </summary>
		internal override void ModifyTitleBar(TitleBar bar) {
			if(SubGadget.TitleBarVisible) {
				if(Mode == ModeType.Empty || !SubGadget.IsValid) {
					if(!String.IsNullOrEmpty(Settings.EmptyTitle)) bar.Title = Web.Global.Loc.Resolve(Settings.EmptyTitle);
				} else {
					CreateHeaderLinks(bar);
					SubGadget.ModifyTitleBar(bar);
					base.ModifyTitleBar(bar);
				}
			}
		}

		internal override IRenderable InternalTopLevelElement {
			get {
				// Uses the same Empty-or-invalid test as ModifyTitleBar, so the header and body
				// agree on whether to show the empty note.
				if(Mode != ModeType.Empty && SubGadget.IsValid) {
					V1Div top = new V1Div(Settings.Class) {
						SubGadget.InternalTopLevelElement,
						CreateFooterButtons(),
					};
					return top;
				}
				var topEmpty = new V1Div("emptynote");
				if(!String.IsNullOrEmpty(Settings.EmptyNote)) topEmpty.AddControl(Web.Global.Loc.Resolve(Settings.EmptyNote));
				return topEmpty;
			}
		}

		protected override void RegisterInitialize() {
			ScriptSite.Uses("V1.Gadgets.Detail");
			ScriptSite.RegisterScript("V1.Gadgets.Detail.Initialize(#)", ID);
		}

		/// <summary>
		/// Mode holds one value, so at most one group of buttons is added even though the Add test
		/// is a separate if. In Add, Save returns to Empty and "Save and New" returns to Add. In
		/// AddOne, OK and Cancel carry no button class. In Edit, both buttons return to View. View
		/// shows Edit only when the sub-gadget allows it.
		/// </summary>
		private void CreateHeaderLinks(TitleBar bar) {
			if(Mode == ModeType.Add) {
				var saveButton = bar.AddButton(ButtonClass.ButtonType.confirm.ClassName, "Link'Save");
				saveButton.AddClass("ok");
				saveButton.HookEvent("click", Web.ScriptSite.FormatScript("V1.Gadgets.Detail.Save(#,'Empty'); return false;", ID));

				var saveNewButton = bar.AddButton(ButtonClass.ButtonType.confirm.ClassName, "Link'Save and New");
				saveNewButton.AddClass("okNew");
				saveNewButton.HookEvent("click", Web.ScriptSite.FormatScript("V1.Gadgets.Detail.Save(#,'Add'); return false;", ID));

				var cancelButton = bar.AddButton(ButtonClass.ButtonType.cancel.ClassName, "Link'Cancel");
				cancelButton.AddClass("cancel");
				cancelButton.HookEvent("click", Web.ScriptSite.FormatScript("V1.Gadgets.Detail.Mode(#,'Empty'); return false;", ID));
			}
			if(Mode == ModeType.AddOne) {
				var okButton = bar.AddButton(String.Empty, "Link'OK");
				okButton.HookEvent("click", Web.ScriptSite.FormatScript("V1.Gadgets.Detail.Save(#,'Empty'); return false;", ID));

				var cancelButton = bar.AddButton(String.Empty, "Link'Cancel");
				cancelButton.HookEvent("click", Web.ScriptSite.FormatScript("V1.Gadgets.Detail.Mode(#,'Empty'); return false;", ID));
			} else if(Mode == ModeType.Edit) {
				var saveButton = bar.AddButton(ButtonClass.ButtonType.confirm.ClassName, "Link'Save");
				saveButton.HookEvent("click", Web.ScriptSite.FormatScript("V1.Gadgets.Detail.Save(#, 'View'); return false;", ID));

				var cancelButton = bar.AddButton(ButtonClass.ButtonType.cancel.ClassName, "Link'Cancel");
				cancelButton.HookEvent("click", Web.ScriptSite.FormatScript("V1.Gadgets.Detail.Mode(#,'View'); return false;", ID));
			} else if(Mode == ModeType.View && SubGadget.DisplayEditLink()) {
				var editButton = bar.AddButton(ButtonClass.ButtonType.standard.ClassName, "Link'Edit");
				editButton.Attributes.Add("type", "button");
				editButton.HookEvent("click", Web.ScriptSite.FormatScript("V1.Gadgets.Detail.Mode(#,'Edit'); return false;", ID));
			}
		}

		/// <summary>
		/// In Empty mode this returns the bare "end" div rather than the footer wrapper.
		/// InternalTopLevelElement only calls it outside Empty, though. Modes other than Add and
		/// Edit get a footer with an empty "end" div.
		/// </summary>
		private IRenderable CreateFooterButtons() {
			var footer = new V1Div("footer");
			var end = new V1Div("end");
			footer.AddControl(end);
			if(Mode == ModeType.Empty) return end;
			if(Mode == ModeType.Add) {
				var saveButton = new V1Element(HtmlTextWriterTag.Button, ButtonClass.ButtonType.confirm.ClassName);
				saveButton.AddControl(Web.Global.Loc.Resolve("Link'Save"));
				saveButton.AddClass("submit");
				saveButton.HookEvent("click", Web.ScriptSite.FormatScript("V1.Gadgets.Detail.Save(#,'Empty'); return false;", ID));
				end.AddControl(saveButton);
				end.AddControl("&nbsp;");

				var addButton = new V1Element(HtmlTextWriterTag.Button, ButtonClass.ButtonType.confirm.ClassName);
				addButton.HookEvent("click", Web.ScriptSite.FormatScript("V1.Gadgets.Detail.Save(#,'Add'); return false;", ID));
				addButton.AddControl(Web.Global.Loc.Resolve("Link'Save and New"));
				addButton.AddClass("submit");
				end.AddControl(addButton);
				end.AddControl("&nbsp;");

				var cancelButton = new V1Element(HtmlTextWriterTag.Button, ButtonClass.ButtonType.cancel.ClassName);
				cancelButton.AddControl(Web.Global.Loc.Resolve("Link'Cancel"));
				cancelButton.AddClass("submit");
				cancelButton.HookEvent("click", Web.ScriptSite.FormatScript("V1.Gadgets.Detail.Mode(#,'Empty'); return false;", ID));
				end.AddControl(cancelButton);
			} else if(Mode == ModeType.Edit) {
				// Unlike the Add buttons, the Edit buttons are built with "submit" and given the
				// confirm or cancel class afterwards.
				var saveButton = new V1Element(HtmlTextWriterTag.Button, "submit");
				saveButton.AddControl(Web.Global.Loc.Resolve("Link'Save"));
				saveButton.AddClass(ButtonClass.ButtonType.confirm.ClassName);
				saveButton.HookEvent("click", Web.ScriptSite.FormatScript("V1.Gadgets.Detail.Save(#,'View'); return false;", ID));
				end.AddControl(saveButton);
				end.AddControl("&nbsp;");

				var cancelButton = new V1Element(HtmlTextWriterTag.Button, "submit");
				cancelButton.AddControl(Web.Global.Loc.Resolve("Link'Cancel"));
				cancelButton.AddClass(ButtonClass.ButtonType.cancel.ClassName);
				cancelButton.HookEvent("click", Web.ScriptSite.FormatScript("V1.Gadgets.Detail.Mode(#,'View'); return false;", ID));
				end.AddControl(cancelButton);
			}
			return footer;
		}

		private BaseDetailGadget _subgadget;
		/// <summary>
		/// Built once per gadget. Add and AddOne share AddDetailGadget, while Empty and ViewOnly
		/// fall through to ViewDetailGadget. In Empty mode a view sub-gadget is therefore still
		/// created, because DefaultTitleBarVisible and ModifyTitleBar read it before any Empty
		/// check. Dependencies are injected before Configure receives Parameters.
		/// </summary>
		private BaseDetailGadget SubGadget {
			get {
				if(_subgadget == null) {
					if(Mode == ModeType.Add)
						_subgadget = new AddDetailGadget(this);
					else if(Mode == ModeType.AddOne)
						_subgadget = new AddDetailGadget(this);
					else if(Mode == ModeType.Edit)
						_subgadget = new EditDetailGadget(this);
					else if(Mode == ModeType.QuickEdit)
						_subgadget = new QuickEditDetailGadget(this);
					else if(Mode == ModeType.View)
						_subgadget = new ViewDetailGadget(this);
					else if(Mode == ModeType.QuickView)
						_subgadget = new QuickViewDetailGadget(this);
					else { //Default
						_subgadget = new ViewDetailGadget(this);
					}
					UIFactory.Default.InjectDependencies(_subgadget);
					_subgadget.Configure(Parameters);
				}
				return _subgadget;
			}
		}

		/// <summary>
		/// Both sync hooks are overridden with empty bodies, so nothing is registered or announced
		/// from this gadget.
		/// </summary>
		protected override void RegisterSync() { }

		protected override void AnnounceSync() { }

		/// <summary>
		/// When canOnlySaveAndCancel is true, the buttons are only Save and Cancel; otherwise Save,
		/// "Save and New", "Save and View" and Cancel, in that order. Each button carries a client
		/// function name, a CSS class and a fixed element id.
		/// </summary>
		public static string GetModalConfig(string titleKey, string classname, ILocalizer localizer, bool canOnlySaveAndCancel){
            // Button text is passed as an unresolved key, whereas the dialog title is resolved
            // through the localizer.
            var saveButton = new {
					cutomTextKey = "Link'Save",
					customClick = "V1.Gadgets.Detail.SaveAndRefresh",
					buttonClass = ButtonClass.ButtonType.confirm.ClassName,
					buttonId = "modal-save"
            };

            var saveAndNewButton = new {
                    cutomTextKey = "Link'Save and New",
                    customClick = "V1.Gadgets.Detail.SaveAndNew",
                    hotkey = 13,
                    buttonClass = ButtonClass.ButtonType.confirm.ClassName,
                    buttonId = "modal-save-and-new"
            };

            var saveAndViewButton = new {
                cutomTextKey = "Link'Save and View",
                customClick = "V1.Gadgets.Detail.SaveAndView",
                buttonClass = ButtonClass.ButtonType.confirm.ClassName,
                buttonId = "modal-save-and-view",
            };

            var cancelButton = new {
					cutomTextKey = "Link'Cancel",
					customClick = "V1.Gadgets.Detail.CancelModal",
					hotkey = 27,
					buttonClass = ButtonClass.ButtonType.cancel.ClassName,
					buttonId = "modal-cancel"
				};
			return new {
					title = localizer.Resolve(titleKey),
					headerPosition = "CenterScreen",
					containerClass = classname,
					buttons = !canOnlySaveAndCancel ? 
                        new object[] {
						    saveButton,
						    saveAndNewButton,
						    saveAndViewButton,
						    cancelButton
					    } : new object[] {
                            saveButton,
                            cancelButton
                        }
            }.ToJsonString();
		}
	}
}
