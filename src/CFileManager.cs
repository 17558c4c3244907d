/*
 * Builds spreadsheets with the Office Web Components SpreadsheetClass and saves them to a server
 * path. It also streams files or rendered web controls to the browser as downloads, and deletes
 * server files. TitleProperty and WorkSheetProperty describe the layout ExportToExcel follows.
 * ExportToExcel writes a title, an optional AppendTable block, and then, for each DataTable in the
 * hashtable, optional label/value pairs, column titles and bordered data rows, one block below the
 * next. The download methods name the file with a timestamp from GetFileName and end the response
 * when done.
 */
using System;
using System.Data;
using System.Collections;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.IO;
using System.Globalization;
using System.Drawing;
using Microsoft.Office.Interop.Owc11;

namespace SystemBase
{
    /// <summary>
    /// Excel 標題屬性
    /// </summary>
    public class TitleProperty
    {
        //標題在資料庫中的欄位名稱
        public string Name;
        //標題名稱
        public string TitleName;
        //標題儲存格寬度
        public int Width;
        //標題儲存格高度
        public int Height;
        //是否要加上框線
        public bool Border;
        //儲存格顏色
        public Color Bgcolor;
        //文字設定
        public string Text;

        //新版  Name 檔案欄位說明, _Titlename 檔案欄位名稱, _Width 儲存格寬度,
        //_Height 儲存格高度 , _Border 是否畫框線, bgcolor 是否有背景色彩 , Text 哪個欄位有要加文字說明
        public TitleProperty(string _name, string _titlename, int _width, int _height, bool _border, Color _color, string _text)
        {
           // Copies each argument into the matching field.
           Name = _name;
            TitleName = _titlename;
            Width = _width;
            Height = _height;
            Border = _border;
            Bgcolor = _color;
            Text = _text; 
        }
    }


    /// <summary>
    /// Layout settings read by ExportToExcel. _FILEDTITLE is read in order: its first _FILEDSECOND
    /// entries label the label/value pairs, whose values come from the column named by the same
    /// index in _FIRSTCONTENT. The next _FILEDNUM - _FILEDSECOND entries are the table columns.
    /// _ENDROW is written back by the export.
    /// </summary>
    public class WorkSheetProperty
    {
        //檔案名稱 完整路徑
        public string _FILENAME;
        //工作表名稱
        public string _SHEETNAME;
        //工作表標題
        public string _SHEETTITLE;
        //工作表內容
        public TitleProperty[] _FILEDTITLE;
        //要秀出內容的前幾個欄位
        public string[] _FIRSTCONTENT;
        //開始匯出資料的行數
        public int _STARTROW;
        //匯出資料到哪一行數
        public int _ENDROW;
        //開始匯出資料的列數
        public int _STARTCOL;
        //匯出資料的欄位數
        public int _FILEDNUM;
        //秀出欄位內容的欄位數
        public int _FILEDSECOND;
    }


    /// <summary>
    /// 檔案管理物件
    /// </summary>
    public class CFileManager
    {
        //Excel 公用副檔名
        public static string Extension = ".xls";
        /// <summary>
        /// Side table of this instance, written above the sheets by its ExportToExcel; each
        /// export sets it on its own instance.
        /// </summary>
        public DataTable AppendTable = null;
        /// <summary>
        /// AppendTable starts null, so an export writes no side block unless the caller sets it
        /// first.
        /// </summary>
        public CFileManager()
        {
        }

        /// <summary>
        /// 匯出excel
        /// </summary>
        public bool ExportToExcel(Hashtable _hashtable, WorkSheetProperty _sheetproperty)
        {
            try
            {
                SpreadsheetClass ss = new SpreadsheetClass();
                Worksheet ws = ss.ActiveSheet;
                Microsoft.Office.Interop.Owc11.Range rgte = null;
                Microsoft.Office.Interop.Owc11.Range rgte2 = null;

                //建立工作表名稱
                ws.Name = _sheetproperty._SHEETNAME;
                //指定資料匯出的起始行數
                int ROW = _sheetproperty._STARTROW;
                //指定資料匯出的起始列數
                int COL = _sheetproperty._STARTCOL;
                //建立工作表標題
                ws.Cells[ROW, COL + 1] = _sheetproperty._SHEETTITLE;
                // The bold 22-point styling covers the start column and the title cell next to it.
                rgte = ws.get_Range(ws.Cells[ROW, COL], ws.Cells[ROW, COL + 1]);
                rgte.Font.Bold = true;
                rgte.Font.Size = 22;
                // Skips one blank row below the title.
                ROW += 2;

                //如果有要附屬表格
                if (AppendTable != null)
                {
                    int InnerCOL = 1;
                    int InnerRow = 1;
                    for (int ii = 0; ii < AppendTable.Rows.Count; ii++)
                    {
                        // Each data row starts again at _STARTCOL, on its own rows, and wraps once.
                        InnerCOL = 1;
                        InnerRow = 1;
                        COL = _sheetproperty._STARTCOL;
                        for (int i = 0; i < AppendTable.Columns.Count; i++)
                        {
                            // Each column takes two cells, caption then value, so column i lands
                            // at _STARTCOL + 2i. When more than Columns.Count / 2 columns (integer
                            // division) are placed, the row wraps once, and COL is set so the next
                            // caption lands back at _STARTCOL. With 4 columns, columns 0 and 1
                            // fill the first row and 2 and 3 the second. With 5, the second row
                            // takes 2, 3 and 4.
                            if (InnerCOL > AppendTable.Columns.Count / 2 && InnerRow < 2)
                            {
                                InnerRow++;
                                InnerCOL = 1;
                                ROW++;
                                COL = _sheetproperty._STARTCOL - i;
                            }

                            // Formats the caption cell and its value cell together, before COL
                            // moves on.
                            rgte = ws.get_Range(ws.Cells[ROW, COL + i], ws.Cells[ROW, COL + i + 1]);
                            rgte.HorizontalAlignment = XlHAlign.xlHAlignRight;
                            rgte.Interior.ColorIndex = 39;

                            ws.Cells[ROW, COL + i] = AppendTable.Columns[i].Caption + ":";
                            COL++;
                            InnerCOL++;
                            ws.Cells[ROW, COL + i] = AppendTable.Rows[ii][i].ToString();
                        }
                        // Leaves a blank row after each data row's block.
                        ROW += 2;
                    }
                }

                // Each DataTable is written below the previous one. The hashtable decides the
                // order, not the order the tables were added.
                foreach (string key in _hashtable.Keys)
                {
                    int IntKeyCount = 0;
                    int hh = 0;
                    int titleIndex;
                    DataTable MyDT = (DataTable)_hashtable[key];
                    //設定前幾個秀出內容的資料說明
                    if (_sheetproperty._FILEDSECOND > 0)
                    {
                        // Only the first row feeds the pairs; the break leaves the loop after it.
                        // Pair k goes at _STARTCOL + 2k, so with _FILEDSECOND 2 the labels sit at
                        // _STARTCOL and _STARTCOL + 2, each followed by its value.
                        foreach (DataRow dr in MyDT.Rows)
                        {
                            IntKeyCount = 0;
                            for (int i = 0; i < (_sheetproperty._FILEDSECOND) * 2; i = i + 2)
                            {
                                COL = _sheetproperty._STARTCOL + IntKeyCount;
                                rgte = ws.get_Range(ws.Cells[ROW, COL], ws.Cells[ROW, COL]);
                                rgte.ColumnWidth = _sheetproperty._FILEDTITLE[hh].Width;
                                rgte.HorizontalAlignment = XlHAlign.xlHAlignRight;
                                rgte2 = ws.get_Range(ws.Cells[ROW, COL], ws.Cells[ROW, COL + 1]);
                                rgte2.Interior.ColorIndex = 36;
                                ws.Cells[ROW, COL] = _sheetproperty._FILEDTITLE[hh].TitleName;
                                ws.Cells[ROW, COL + 1] = dr[_sheetproperty._FIRSTCONTENT[hh]].ToString();
                                hh++;
                                IntKeyCount = IntKeyCount + 2;
                            }
                            break;
                        }
                        // The cursor moves down only if pairs were written, which needs at least
                        // one row in the table.
                        if (IntKeyCount != 0)
                        {
                            ROW++;
                        }
                    }
                    //排序檔案標題
                    for (titleIndex = 0; titleIndex < _sheetproperty._FILEDNUM - _sheetproperty._FILEDSECOND; titleIndex++)
                    {
                        COL = _sheetproperty._STARTCOL + titleIndex;
                        rgte = ws.get_Range(ws.Cells[ROW, COL], ws.Cells[ROW, COL]);
                        rgte.ColumnWidth = _sheetproperty._FILEDTITLE[hh].Width;
                        rgte.RowHeight = _sheetproperty._FILEDTITLE[hh].Height;
                        rgte.HorizontalAlignment = XlHAlign.xlHAlignCenter;
                        ws.Cells[ROW, COL] = _sheetproperty._FILEDTITLE[hh].TitleName;
                        hh++;
                    }
                    // The loop always ends with titleIndex at its bound, so this moves past the
                    // title row whenever that bound is zero or more.
                    if (titleIndex == _sheetproperty._FILEDNUM - _sheetproperty._FILEDSECOND)
                    {
                        ROW++;                    
                    }
                    //匯出資料內容
                    foreach (DataRow dr in MyDT.Rows)
                    {
                        // Restarts at the first table-column entry for every row and reads each
                        // cell by that entry's Name.
                        hh = _sheetproperty._FILEDSECOND;
                        for (int i = 0; i < _sheetproperty._FILEDNUM - _sheetproperty._FILEDSECOND; i++)
                        {
                            COL = _sheetproperty._STARTCOL + i;
                            ws.Cells[ROW, COL] = dr[_sheetproperty._FILEDTITLE[hh].Name].ToString();
                            hh++;
                        }

                        // Borders run from the row above to this row's last column. Together, the
                        // title row and all data rows end up with thin borders.
                        rgte = ws.get_Range(ws.Cells[ROW - 1, _sheetproperty._STARTCOL], ws.Cells[ROW, COL]);
                        rgte.Borders.Weight = XlBorderWeight.xlThin;
                        //換下一行
                        ROW++;
                    }
                    // Records the row just below this table, so after the loop it holds the end of
                    // the last table.
                    _sheetproperty._ENDROW = ROW;
                }
                //匯出電子表格
                ss.Export(_sheetproperty._FILENAME, SheetExportActionEnum.ssExportActionNone, SheetExportFormat.ssExportHTML);
                return true;
            }
            catch (System.Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// 取得檔名
        /// </summary>
        /// <returns></returns>
        public static string GetFileName()
        {
            // Builds a name from the current local time: four-digit year, two digits each for
            // month, day, hour, minute and second, then three digits of milliseconds, 17 digits in
            // all, plus Extension. Two calls in the same millisecond give the same name.
            string fileName = "";
            string yy = System.DateTime.Now.Year.ToString("0000");
            string mm = System.DateTime.Now.Month.ToString("00");
            string dd = System.DateTime.Now.Day.ToString("00");
            string hh = System.DateTime.Now.Hour.ToString("00");
            string mi = System.DateTime.Now.Minute.ToString("00");
            string ss = System.DateTime.Now.Second.ToString("00") + System.DateTime.Now.Millisecond.ToString("000");
            fileName = yy + mm + dd + hh + mi + ss;
            return fileName + CFileManager.Extension;
        }


        /// <summary>
        /// Same timestamp name, but it keeps the extension of filePath, taken from its last "."
        /// inclusive. A path with no "." makes Substring get -1 and throw.
        /// </summary>
        public static string GetFileName(string filePath)
        {

            string fileExtension;
            string fileName = "";
            fileExtension = filePath.Substring(filePath.LastIndexOf("."));
            string yy = System.DateTime.Now.Year.ToString("0000");
            string mm = System.DateTime.Now.Month.ToString("00");
            string dd = System.DateTime.Now.Day.ToString("00");
            string hh = System.DateTime.Now.Hour.ToString("00");
            string mi = System.DateTime.Now.Minute.ToString("00");
            string ss = System.DateTime.Now.Second.ToString("00") + System.DateTime.Now.Millisecond.ToString("000");
            fileName = yy + mm + dd + hh + mi + ss;
            return fileName + fileExtension;
        }

        /// <summary>
        /// 下載檔案至使用者端
        /// </summary>
        /// <param name="_path"></param>
        /// <param name="_page"></param>
        public static void DownLoadtoClientAll(string _path, Page _page)
        {
            // Streams the file in 10000-byte chunks, flushing after each, and names the download
            // with a timestamp plus the file's own extension. If the file does not exist, nothing
            // is written, but the response is still flushed and ended.
            Stream Obj_Stream = null;
            byte[] buffer = new Byte[10000];
            int Int_Length = 0;
            long Int_Count = 0;
            string path = _path;

            try
            {
                if (File.Exists(_path))
                {
                    //檢查檔案是否存在
                    Obj_Stream = new FileStream(path,
                     FileMode.Open,
                     FileAccess.Read,
                     FileShare.Read);
                    Int_Count = Obj_Stream.Length;
                    //設定ContentType為欲下載檔的類型
                    _page.Response.ContentType = "application/octet-stream";
                    //設定標頭資訊，指定下載後的檔名稱。
                    _page.Response.AddHeader("Content-Disposition", "attachment; filename=" + GetFileName(_path));
                    _page.Response.AppendHeader("Content-Length", Int_Count.ToString());
                    _page.Response.AppendHeader("Content-Location", "none");

                    // The loop ends when the byte count runs out, or when the client disconnects,
                    // which sets the count to -1.
                    while (Int_Count > 0)
                    {
                        if (_page.Response.IsClientConnected)
                        {
                            Int_Length = Obj_Stream.Read(buffer, 0, 10000);
                            _page.Response.OutputStream.Write(buffer, 0, Int_Length);
                            _page.Response.Flush();
                            buffer = new Byte[10000];
                            Int_Count = Int_Count - Int_Length;
                        }
                        else
                        {
                            Int_Count = -1;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are written into the response body as text, after whatever bytes were
                // already sent.
                _page.Response.Write("Error : " + ex.Message);
            }
            finally
            {
                if (Obj_Stream != null)
                {
                    Obj_Stream.Close();
                }
            }


            // Response.End stops the request, so code after a call to this method does not run.
            _page.Response.Flush();
            _page.Response.End();
        }//function_DownLoadtoClient_end

        /// <summary>
        /// Same streaming as DownLoadtoClientAll, except the download name always ends in Extension
        /// (.xls), whatever the file's type.
        /// </summary>
        public static void DownLoadtoClient(string _path, Page _page)
        {
            Stream Obj_Stream = null;
            byte[] buffer = new Byte[10000];
            int Int_Length = 0;
            long Int_Count = 0;
            string path = _path;

            try
            {
                if (File.Exists(_path))
                {
                    //檢查檔案是否存在
                    Obj_Stream = new FileStream(path,
                     FileMode.Open,
                     FileAccess.Read,
                     FileShare.Read);
                    Int_Count = Obj_Stream.Length;
                    //設定ContentType為欲下載檔的類型
                    _page.Response.ContentType = "application/octet-stream";
                    //設定標頭資訊，指定下載後的檔名稱。
                    _page.Response.AddHeader("Content-Disposition", "attachment; filename=" + GetFileName());
                    _page.Response.AppendHeader("Content-Length", Int_Count.ToString());
                    _page.Response.AppendHeader("Content-Location", "none");

                    while (Int_Count > 0)
                    {
                        if (_page.Response.IsClientConnected)
                        {
                            Int_Length = Obj_Stream.Read(buffer, 0, 10000);
                            _page.Response.OutputStream.Write(buffer, 0, Int_Length);
                            _page.Response.Flush();
                            buffer = new Byte[10000];
                            Int_Count = Int_Count - Int_Length;
                        }
                        else
                        {
                            Int_Count = -1;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                _page.Response.Write("Error : " + ex.Message);
            }
            finally
            {
                if (Obj_Stream != null)
                {
                    Obj_Stream.Close();
                }
            }


            _page.Response.Flush();
            _page.Response.End();
        }//function_DownLoadtoClient_end

        /// <summary>
        /// 下載檔案至使用者端 (導出面板)
        /// </summary>
        /// <param name="_page">匯出來源</param>
        /// <param name="m_ojbControl">匯出範圍</param>
        public static void DownLoadtoClient(Page _page, Object m_ojbControl)
        {
            // Renders a control to HTML and sends it as a timestamped .xls attachment. Clear drops
            // any output buffered earlier in the response.
            object objControl = null;
            try
            {
                #region 匯出設定 Export Set
                _page.Response.Clear();
                _page.Response.Buffer = true;
                _page.Response.ContentType = "application/octet-stream";
                _page.Response.AddHeader("Content-Disposition", "attachment; filename=" + GetFileName());
                _page.Response.AppendHeader("Content-Location", "none");
                // The StringWriter gets zh-TW culture for any culture-sensitive formatting during
                // rendering.
                CultureInfo cTW = new CultureInfo("ZH-TW", true);
                StringWriter tw = new StringWriter(cTW);
                HtmlTextWriter hw = new HtmlTextWriter(tw);
                #endregion

                #region 依物件型態指定轉出型態 Swith All Type (Set File Kind)
                // Picks the type by its exact class name in upper case, so only Repeater, Table,
                // DataGrid and Label are rendered. Any other type, subclasses with other names
                // included, sends an empty attachment.
                switch (m_ojbControl.GetType().Name.ToUpper())
                {
                    case "REPEATER":
                        objControl = (Repeater)m_ojbControl;
                        ((Repeater)objControl).EnableViewState = false;
                        ((Repeater)objControl).RenderControl(hw);
                        break;
                    case "TABLE":
                        objControl = (Table)m_ojbControl;
                        ((Table)objControl).EnableViewState = false;
                        ((Table)objControl).RenderControl(hw);
                        break;
                    case "DATAGRID":
                        objControl = (DataGrid)m_ojbControl;
                        ((DataGrid)objControl).EnableViewState = false;
                        ((DataGrid)objControl).RenderControl(hw);
                        break;						
                    case "LABEL":
                        objControl = (Label)m_ojbControl;
                        ((Label)objControl).EnableViewState = false;
                        ((Label)objControl).RenderControl(hw);
                        break;
                    default:
                        break;
                }
                #endregion
                // Writes the rendered HTML, then flushes and ends the response, so nothing after
                // this call runs.
                _page.Response.Write(tw.ToString());
                _page.Response.Flush();
                _page.Response.End();
            }// try_end
            catch  
            {
                throw;
            }
        }//function_DownLoadtoClient_end

        /// <summary>
        /// Deletes the file if it exists and does nothing otherwise. Errors from File.Delete are
        /// thrown again to the caller.
        /// </summary>
        public static void DeleteServerExcel(string _path)
        {
            try
            {
                if (File.Exists(_path))
                {
                    File.Delete(_path);
                }
            }
            catch (System.Exception ex)
            {
                throw ex;
            }
        }//function_DeleteServerExcel_end
    }//Class_CFileManager_end
}//EndOfnameSpace
