using System;
using System.Configuration;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Web;
using System.Web.SessionState;

namespace SystemBase.Tests
{
	/// <summary>
	/// The host a page gives the library: HttpContext.Current with a session and a response
	/// written to a StringWriter. Under Mono, Response.End() on this context flushes the response
	/// to the writer and returns (no ThreadAbortException). Dispose clears HttpContext.Current.
	/// </summary>
	public sealed class WebHost : IDisposable
	{
		/// <summary>
		/// Mono's HttpRuntime, on first use, makes ConfigurationManager read web.config files
		/// only; a test run has none, so every section (the connection string too) would be lost.
		/// The test folder becomes the application root (controls then render with the default web
		/// settings) and ConfigurationManager gets its App.config source back.
		/// </summary>
		static WebHost()
		{
			AppDomain.CurrentDomain.SetData(".appVPath", "/");
			AppDomain.CurrentDomain.SetData(".appPath", AppDomain.CurrentDomain.BaseDirectory);
			object loClientConfig = typeof(ConfigurationManager).GetField("configSystem", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
			RuntimeHelpers.RunClassConstructor(typeof(HttpRuntime).TypeHandle);
			typeof(ConfigurationManager).GetMethod("ChangeConfigurationSystem", BindingFlags.Static | BindingFlags.NonPublic)
				.Invoke(null, new[] { loClientConfig });
		}

		public readonly StringWriter Output = new StringWriter();
		public readonly HttpContext Context;

		/// <param name="psLanguage">Session["LANGUAGE"]: "zh-tw" gives Chinese text, anything else English.</param>
		public WebHost(string psLanguage = null)
		{
			Context = new HttpContext(new HttpRequest("", "http://localhost/", ""), new HttpResponse(Output));
			SessionStateUtility.AddHttpSessionStateToContext(Context, new HttpSessionStateContainer("test",
				new SessionStateItemCollection(), new HttpStaticObjectsCollection(), 20, true,
				HttpCookieMode.UseCookies, SessionStateMode.InProc, false));
			Context.Session["LANGUAGE"] = psLanguage;
			HttpContext.Current = Context;
		}

		public HttpResponse Response
		{
			get { return Context.Response; }
		}

		public void Dispose()
		{
			HttpContext.Current = null;
		}
	}
}
