using System;
using System.CodeDom;
using System.CodeDom.Compiler;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Web.Mvc.Razor;
using System.Web.Razor;
using System.Web.WebPages;
using System.Web.WebPages.Razor.Configuration;
using Microsoft.CSharp;
using Xunit;

namespace ElviRa.Web.Tests {
	/// <summary>
	/// The view check: every .cshtml view of the site, laid out by run-site.sh, parsed by Razor with the
	/// site's own host settings (Web.config's system.web.webPages.razor) and compiled, as the site does at
	/// run time on Mono, with the framework's C# compiler against the assemblies in the site's bin/. A view
	/// naming a member, model or helper that does not exist fails here.
	/// </summary>
	public class ViewTests {
		internal static readonly Lazy<(string Site, CompilerResults Results, string[] Errors)> Site = new Lazy<(string, CompilerResults, string[])>(CompileSite);

		// Each compiled view carries its virtual path, as the precompiled views in src/ASP do.
		class Host : MvcWebPageRazorHost {
			public Host(string virtualPath, string physicalPath) : base(virtualPath, physicalPath) { }
			public override void PostProcessGeneratedCode(System.Web.Razor.Generator.CodeGeneratorContext context) {
				base.PostProcessGeneratedCode(context);
				context.GeneratedClass.CustomAttributes.Add(new CodeAttributeDeclaration(new CodeTypeReference(typeof(PageVirtualPathAttribute)),
					new CodeAttributeArgument(new CodePrimitiveExpression(VirtualPath))));
			}
		}

		internal static string Root() {
			var dir = AppDomain.CurrentDomain.BaseDirectory;
			while (!Directory.Exists(Path.Combine(dir, "ElviRa.Web")))
				dir = Path.GetDirectoryName(dir.TrimEnd('/'));
			return dir;
		}

		static (string, CompilerResults, string[]) CompileSite() {
			// One site path per checkout, laid out afresh by each run (run-site.sh copies without overwriting).
			var site = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "view-check-site");
			if (Directory.Exists(site))
				Directory.Delete(site, true);
			var layout = new ProcessStartInfo("sh", "run-site.sh layout") { WorkingDirectory = Path.Combine(Root(), "ElviRa.Web"), UseShellExecute = false };
			layout.EnvironmentVariables["SITE"] = site;
			using (var p = Process.Start(layout)) { p.WaitForExit(); Assert.Equal(0, p.ExitCode); }

			var config = ConfigurationManager.OpenMappedExeConfiguration(
				new ExeConfigurationFileMap { ExeConfigFilename = Path.Combine(site, "Web.config") }, ConfigurationUserLevel.None);
			var pages = ((RazorWebSectionGroup)config.GetSectionGroup(RazorWebSectionGroup.GroupName)).Pages;
			var csharp = new CSharpCodeProvider();
			var errors = new System.Collections.Generic.List<string>();
			var sources = Directory.GetFiles(Path.Combine(site, "Views"), "*.cshtml", SearchOption.AllDirectories).Select(file => {
				var host = new Host("~" + file.Substring(site.Length), file) { DefaultPageBaseClass = pages.PageBaseType };
				foreach (System.Web.Configuration.NamespaceInfo n in pages.Namespaces)
					host.NamespaceImports.Add(n.Namespace);
				GeneratorResults generated;
				using (var reader = File.OpenText(file))
					generated = new RazorTemplateEngine(host).GenerateCode(reader, null, null, file);
				errors.AddRange(generated.ParserErrors.Select(e => $"{file}({e.Location.LineIndex + 1}): {e.Message}"));
				var code = new StringWriter();
				csharp.GenerateCodeFromCompileUnit(generated.GeneratedCode, code, new CodeGeneratorOptions());
				return code.ToString();
			}).ToArray();

			var parameters = new CompilerParameters { OutputAssembly = Path.Combine(site, "views.dll") };
			parameters.ReferencedAssemblies.AddRange(Directory.GetFiles(Path.Combine(site, "bin"), "*.dll"));
			parameters.ReferencedAssemblies.AddRange(new[] { "System.dll", "System.Core.dll", "System.Data.dll", "System.Xml.dll", "System.Xml.Linq.dll",
				"System.Web.dll", "System.Web.Abstractions.dll", "System.Web.Routing.dll", "System.Web.Extensions.dll",
				"System.ComponentModel.DataAnnotations.dll", "Microsoft.CSharp.dll" });
			var results = csharp.CompileAssemblyFromSource(parameters, sources);
			errors.AddRange(results.Errors.Cast<CompilerError>().Where(e => !e.IsWarning).Select(e => $"{e.FileName}({e.Line}): {e.ErrorNumber} {e.ErrorText}"));
			return (site, results, errors.ToArray());
		}

		[Fact]
		public void EveryViewOfTheSiteCompiles() {
			Assert.True(Site.Value.Errors.Length == 0, string.Join("\n", Site.Value.Errors));
		}
	}
}
