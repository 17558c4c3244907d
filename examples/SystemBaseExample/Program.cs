using System;
using System.IO;
using System.Web;
using System.Web.SessionState;
using System.Web.UI.WebControls;
using SystemBase;

namespace SystemBaseExample
{
	/// <summary>
	/// Uses the library the way a page would: an area with two factories, a config value, an area
	/// drop-down in Chinese and a PTZ frame. Needs the SQL Server stand-in (stubs/SqlServer/start.sh).
	/// </summary>
	class Program
	{
		static void Main()
		{
			// A page runs inside an HttpContext with a session; a console program makes its own.
			// Its folder is the site's root, where Mono's System.Web reads web.config (App.config).
			AppDomain.CurrentDomain.SetData(".appPath", AppDomain.CurrentDomain.BaseDirectory);
			AppDomain.CurrentDomain.SetData(".appVPath", "/");
			HttpContext.Current = new HttpContext(new HttpRequest("", "http://localhost/", ""), new HttpResponse(TextWriter.Null));
			SessionStateUtility.AddHttpSessionStateToContext(HttpContext.Current, new HttpSessionStateContainer("example",
				new SessionStateItemCollection(), new HttpStaticObjectsCollection(), 20, true,
				HttpCookieMode.UseCookies, SessionStateMode.InProc, false));
			HttpContext.Current.Session["LANGUAGE"] = "zh-tw";

			if (CBArea.Exists("EX"))
				CBArea.Delete(null, "EX");
			CBArea loArea = new CBArea();
			loArea.AreaCode = "EX";
			loArea.AreaCName = "示範區";
			loArea.AreaEName = "Example area";
			loArea.BFactorys = new CBFactorys();
			foreach (string lsCode in new string[] { "F1", "F2" })
			{
				CBFactory loFactory = new CBFactory();
				loFactory.AreaCode = "EX";
				loFactory.FactoryCode = lsCode;
				loFactory.FactoryEName = "Factory " + lsCode;
				loArea.BFactorys.Add(loFactory);
			}
			loArea.Save(null);
			foreach (CBFactory loFactory in CBFactory.LoadDetail("EX"))
				Console.WriteLine("factory: " + loFactory.AreaCode + "/" + loFactory.FactoryCode + " " + loFactory.FactoryEName);

			CPubConfigValue loConfig = new CPubConfigValue();
			if (!CPubConfigValue.ExistsConfig("ExampleTimeout"))
			{
				loConfig.ConfigCode = "ExampleTimeout";
				loConfig.Type = "SINGLE";
				loConfig.ConfigValue = "30";
				loConfig.Save(null);
			}
			Console.WriteLine("config ExampleTimeout: " + CSysUtility.GetSingleConfigValue("ExampleTimeout"));
			CSysUtility.SetSingleConfigValue("ExampleTimeout", "60");
			Console.WriteLine("config ExampleTimeout now: " + CSysUtility.GetSingleConfigValue("ExampleTimeout"));

			DropDownList loList = new DropDownList();
			CSysUtility.BindAreaList(loList, "EX", true);
			foreach (ListItem loItem in loList.Items)
				Console.WriteLine("drop-down item: " + loItem.Value + " = " + loItem.Text);

			Console.WriteLine("PTZ frame: " + new SocketMessage().GetPTZCtl16Str("1", "01", 32, "00"));
		}
	}
}
