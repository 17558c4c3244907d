/*
 * Edits and reads XML files by XPath, each call loading the whole file into an XmlDocument with
 * external resolution turned off. The editing calls save back to the same path and report success
 * as a bool, catching every exception. The readers return an empty string or null on failure.
 * Values are written through InnerText, which replaces any child elements of the target with plain
 * text.
 */
using System;
using System.Xml;


namespace Pelberia.Ludic.SystemBase
{
    public class XMLControl
    {
        /// <summary>
        /// 修改和增加注点的值
        /// </summary>
        /// <param name="XmlPath">xml路径</param>
        /// <param name="SelectSingleNodePath">SelectSingleNode的值</param>
        /// <param name="Value">增加修改Value内容</param>
        /// <returns>是否修改和增加注点的值</returns>
        public bool EditXML(string XmlPath, string SelectSingleNodePath, string Value)
        {
            try
            {
                XmlDocument doc = new XmlDocument();
                // A null XmlResolver keeps Load from fetching external DTDs or entities that the
                // file refers to.
                doc.XmlResolver = null;
                doc.Load(XmlPath);
                // Returns the first match in document order; a path that matches nothing yields
                // null, so the next line throws and the method returns false, and no node is
                // added.
                XmlNode node = doc.SelectSingleNode(SelectSingleNodePath);
                node.InnerText = Value;
                // Save overwrites the source file; a write failure, such as a read-only file, also
                // returns false.
                doc.Save(XmlPath);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// 批量修改和增加注点的值
        /// </summary>
        /// <param name="XmlPath">xml路径</param>
        /// <param name="SelectSingleNodePath">SelectSingleNode的值</param>
        /// <param name="Value">修改的值（数组形式填入）</param>
        /// <returns>是否修改和增加注点的值</returns>
        public bool EditXMLNotes(string XmlPath, string[] SelectSingleNodePath, string[] Value)
        {
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.Load(XmlPath);
                // Paths and values pair up by index, e.g. paths {"/a/b", "/a/c"} with values {"1",
                // "2"}; a path without a matching value index fails in the inner catch.
                for (int i = 0; i < SelectSingleNodePath.Length; i++)
                {
                    // The inner catch skips a path that matches nothing or has no value, so the
                    // remaining edits are still applied and the method still returns true.
                    try
                    {
                        XmlNode node = doc.SelectSingleNode(SelectSingleNodePath[i]);
                        node.InnerText = Value[i];
                    }
                    catch { }
                }
                doc.Save(XmlPath);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// 删除指定节点下级的节点
        /// </summary>
        /// <param name="XmlPath">XML文件路径</param>
        /// <param name="DeleteNodesPath">需要删除的XML节点路径</param>
        /// <returns>是否删除成功</returns>
        public bool DelXMLNotes(string XmlPath, string DeleteNodesPath)
        {
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.Load(XmlPath);
                // Every matched node is removed with its subtree; zero matches still saves the
                // file and returns true.
                XmlNodeList xmlnodelist = doc.SelectNodes(DeleteNodesPath);
                foreach (XmlNode nodetemp in xmlnodelist)
                {
                    // An attribute match has a null ParentNode, so this throws and the method
                    // returns false.
                    nodetemp.ParentNode.RemoveChild(nodetemp);
                }            
                doc.Save(XmlPath);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// 读取指定路径下子节点字符串
        /// </summary>
        /// <param name="XmlPath">XML文件路径</param>
        /// <param name="readNodesPath">需要读取XML节点路径</param>
        /// <param name="readName">节点的名称</param>
        /// <returns>string字符串</returns>
        public string ReadXMLNoteValue(string XmlPath, string readNodesPath, string readName)
        {
            string strResult = "";
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.Load(XmlPath);
                // Only the direct children of the first node matched by readNodesPath are
                // searched, not deeper descendants.
                XmlNodeList nl = doc.SelectSingleNode(readNodesPath).ChildNodes;
                if (nl != null)
                {
                    foreach (XmlNode node in nl)
                    {
                        XmlElement e = node as XmlElement;
                        // The last matching element wins; text and comment children are skipped,
                        // and a missing path returns an empty string.
                        if (e != null && e.Name == readName)
                        {
                            // Trim drops surrounding whitespace, so an element text of " 5 " reads
                            // as "5".
                            strResult = e.InnerText.Trim();
                        }
                    }
                }
                return strResult;
            }
            catch (Exception)
            {
                return "";
            }
        }

        /// <summary>
        /// 读取指定路径下子节点字符串集
        /// </summary>
        /// <param name="XmlPath">XML文件路径</param>
        /// <param name="readNodesPath">需要读取XML节点路径</param>
        /// <param name="readNameValuePath">节点的名称路径</param>
        /// <returns>string字符串</returns>
        public string[] ReadXMLNoteValues(string XmlPath, string readNodesPath, string readNameValuePath)
        {
            // Stays null when loading fails or any lookup below fails, since it is assigned only
            // after the loop ends.
            string[] rstr = null;
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.Load(XmlPath);
                XmlNodeList nl = doc.SelectSingleNode(readNodesPath).ChildNodes;
                if (nl != null)
                {
                    string str = "";
                    foreach (XmlNode node in nl)
                    {
                        // For each child's text, finds the first element anywhere whose name child
                        // matches, then follows readNameValuePath. A text with an apostrophe is
                        // quoted with double quotes.
                        string quote = node.InnerText.Contains("'") ? "\"" : "'";
                        str = str + doc.SelectSingleNode("//*[name=" + quote + node.InnerText + quote + "]" + readNameValuePath).InnerText + "/";
                    }
                    // Each value is followed by a slash, so values A and B give {"A", "B", ""}
                    // with a trailing empty entry, and a value containing a slash splits into
                    // several entries.
                    rstr = str.Split('/');
                }
                return rstr;
            }
            catch (Exception)
            {
                return rstr;
            }
        }

        public void WriteXMLNoteValues(string XmlPath,string NodesPath,int nLevel,string[] str)
        {
            
        }
    }
}
