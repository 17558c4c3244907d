/*
 * Exercises the export helpers that write a DataSet, a text string or a rendered control into the
 * response held by a WebHost as an .xls attachment. Each case checks the body collected in Output
 * together with the content type, encoding and Content-Disposition header set on the response.
 */
using System.Data;
using System.Text;
using System.Web.UI.WebControls;
using Xunit;

namespace SystemBase.Tests
{
	public class ExportTests
	{
		private static DataSet NewDataSet()
		{
			DataSet loSet = new DataSet("Report");
			DataTable loTable = loSet.Tables.Add("Row");
			loTable.Columns.Add("Code");
			// Name gets a caption while Code keeps its column name, and the cells hold a tab and a
			// CR LF pair to show how each export treats them.
			loTable.Columns.Add("Name").Caption = "名稱";
			loTable.Rows.Add("A1", "tab\there");
			loTable.Rows.Add("B2", "line\r\nbreak");
			return loSet;
		}

		[Fact]
		public void DataSetIsExportedAsTabSeparatedTextOrXml()
		{
			using (WebHost loHost = new WebHost())
			{
				CExcel.DataSetToExcel(NewDataSet(), "report");
				// The header row uses captions where set, cells are tab-separated and rows end in
				// a line feed; a tab inside a cell is written as two spaces, and so is a CR LF
				// pair.
				Assert.Equal("Code\t名稱\nA1\ttab  here\nB2\tline  break\n", loHost.Output.ToString());
				Assert.Equal("application/ms-excel", loHost.Response.ContentType);
				Assert.Equal("gb2312", loHost.Response.Charset);
				Assert.Equal(Encoding.GetEncoding("gb2312"), loHost.Response.ContentEncoding);
				Assert.Equal("attachment;filename=report.xls", loHost.Response.Headers["Content-Disposition"]);
			}
			using (WebHost loHost = new WebHost())
			{
				DataSet loSet = NewDataSet();
				// With "2" and an explicit encoding the body is the DataSet's own XML rather than
				// tab-separated text.
				CExcel.DataSetToExcel(loSet, "2", "data", Encoding.UTF8);
				Assert.Equal(loSet.GetXml(), loHost.Output.ToString());
				Assert.Contains("<Code>B2</Code>", loHost.Output.ToString());
				Assert.Equal("attachment;filename=data.xls", loHost.Response.Headers["Content-Disposition"]);
			}
		}

		[Fact]
		public void TextIsExportedAsIs()
		{
			using (WebHost loHost = new WebHost())
			{
				CExcel.TextToExcel("<table><tr><td>報表</td></tr></table>", "text");
				Assert.Equal("<table><tr><td>報表</td></tr></table>", loHost.Output.ToString());
				Assert.Equal("application/ms-excel", loHost.Response.ContentType);
				// Text is written unchanged, with the big5 encoding instead of gb2312.
				Assert.Equal(Encoding.GetEncoding("big5"), loHost.Response.ContentEncoding);
				Assert.Equal("attachment;filename=text.xls", loHost.Response.Headers["Content-Disposition"]);
			}
		}

		[Fact]
		public void RenderedControlIsExported()
		{
			using (WebHost loHost = new WebHost())
			{
				GridView loGrid = new GridView();
				loGrid.DataSource = NewDataSet();
				loGrid.DataBind();
				// The control's rendered HTML is written inside a div with cell text such as the
				// tab kept as is, under a different content type from the other two exports.
				CExcel.ControlToExcel(loGrid, "grid", Encoding.UTF8);
				string lsBody = loHost.Output.ToString();
				Assert.StartsWith("<div>", lsBody.Trim());
				Assert.Contains("<td>A1</td>", lsBody);
				Assert.Contains("<td>tab\there</td>", lsBody);
				Assert.Equal("application/vnd.ms-excel", loHost.Response.ContentType);
				Assert.Equal("attachment;filename=grid.xls", loHost.Response.Headers["Content-Disposition"]);
			}
		}
	}
}
