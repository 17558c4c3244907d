/*
 * Sends data to the browser as a downloadable .xls attachment through the current HttpResponse. It
 * can send a rendered control as HTML, the first table of a DataSet as tab-separated text, the
 * whole DataSet as XML, or a string built by the caller. The writing methods set the encoding and
 * the Content-Disposition header, write the body, then call Response.End, so nothing the page
 * writes afterwards reaches the download. The shorter overloads fix the encoding to gb2312 or
 * big5.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.IO;
using System.Text;

namespace SystemBase
{
	public class CExcel
	{
		public CExcel()
		{
		}

		/// <summary>
		/// 匯出欄位資料至 EXCEL 檔案 
		/// </summary>
		/// <param name="control">控制項</param>
		/// <param name="fileName">檔案名稱</param>
		/// <param name="encoding">編碼格式</param>
		public static void ControlToExcel( Control control , string fileName , Encoding encoding)
		{
			HttpResponse response = HttpContext.Current.Response;
            response.ContentEncoding = encoding;
			response.AppendHeader("Content-Disposition" , "attachment;filename=" + fileName + ".xls");  
  
			response.ContentType = "application/vnd.ms-excel";
			// Charset is emptied here, whereas the other writers set it to the encoding's WebName.
			response.Charset = "";
			//執行將webcontrol轉換到htmlcontrol的動作
			StringWriter sw=new StringWriter();
			HtmlTextWriter htmlWriter=new HtmlTextWriter(sw);
			control.RenderControl(htmlWriter);
			response.Write(sw.ToString());
			response.End(); 
		}

		/// <summary>
		/// 匯出資料集的 (Excel、XML) 檔
		/// </summary>
		/// <param name="ds">DataSet 物件</param>
		/// <param name="fileName">匯出檔名稱</param>
		public static void DataSetToExcel( DataSet ds, string fileName)
		{
			// Defaults to typeid "1" (tab-separated text) with the gb2312 code page.
			DataSetToExcel(ds , "1" , fileName , System.Text.Encoding.GetEncoding("gb2312"));
		}

		/// <summary>
		/// 匯出資料集的 (Excel、XML) 檔
		/// </summary>
		/// <param name="ds">DataSet 物件</param>
		/// <param name="typeid">檔案類型( 1:Excel 2:XML )</param>
		/// <param name="FileName">匯出檔名稱</param>
		/// <param name="encoding">編碼格式</param>
		public static void DataSetToExcel( DataSet ds , string typeid, string FileName , Encoding encoding)

		{
			HttpResponse response = HttpContext.Current.Response;
            response.ContentEncoding = encoding;
			response.AppendHeader("Content-Disposition" , "attachment;filename=" + FileName + ".xls");  

			response.Charset=encoding.WebName;

			String headTitle = "";
			String bodyTitle = "";
			int j=0;
			DataTable dt = ds.Tables[0];
			// Select with an empty filter returns every row of the first table; the other tables
			// in ds are ignored in this mode.
			DataRow[] drs = dt.Select("");

			if(typeid == "1"){
				response.ContentType = "application/ms-excel";
				// Stops one column short so that the last caption ends with a newline instead of a
				// tab; for example, columns A, B, C give "A\tB\tC\n". A table with no columns
				// fails at Columns[0].
				for (j=0;j<dt.Columns.Count-1;j++)
				{
					headTitle = headTitle + dt.Columns[j].Caption + "\t";
				}
				headTitle = headTitle + dt.Columns[j].Caption + "\n";
				response.Write(headTitle);
				foreach (DataRow dr in drs )
				{
					for(j = 0 ; j < dt.Columns.Count -1 ; j++ ) 
					{
						// Tabs become two spaces, and CR and LF become single spaces, so a value
						// cannot add a column or a row.
						bodyTitle = bodyTitle + dr[j].ToString().Replace("\t" , "  ").Replace("\r" , " ").Replace("\n" , " ") + "\t";
					}
					bodyTitle = bodyTitle + dr[j].ToString().Replace("\t" , "  ").Replace("\r" , " ").Replace("\n" , " ") + "\n";
					response.Write(bodyTitle);
					// Cleared after each write so that every row is sent on its own.
					bodyTitle = "";
				}
			}
			// XML output still goes out under the .xls name. Any typeid other than "1" or "2"
			// sends only the headers and no body.
			if(typeid == "2"){
				response.Write(ds.GetXml());
			}
			response.End(); 
		}
		/// <summary>
		/// 匯出字串
		/// </summary>
		/// <param name="context">字串</param>
		/// <param name="fileName">檔名</param>
		public static void TextToExcel( string context, string fileName)
		{
			// Defaults to the big5 code page.
			TextToExcel(context , fileName , System.Text.Encoding.GetEncoding("big5"));
		}
		/// <summary>
		/// 匯出字串
		/// </summary>
		/// <param name="context">字串</param>
		/// <param name="FileName">檔名</param>
		/// <param name="encoding">編碼格式</param>
		public static void TextToExcel( string context, string FileName , Encoding encoding)
		{
			HttpResponse response = HttpContext.Current.Response;
            response.ContentEncoding = encoding;
			response.AppendHeader("Content-Disposition" , "attachment;filename=" + FileName + ".xls");  

			response.Charset=encoding.WebName;
			response.ContentType = "application/ms-excel";
			response.Write(context);
			response.End(); 
		}

		

	}//end of class
}
