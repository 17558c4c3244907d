/*
 * Reads, writes and deletes Windows registry data addressed by a slash-separated path whose first
 * segment names the hive, such as "HKEY_CURRENT_USER/Software/App". Each public method repeats the
 * same walk: pick the hive, open each later segment in turn, closing the parent once the child is
 * open, then act on the final key and close it in finally. Keys are only opened, never created, so
 * every segment must already exist. Failures are caught inside: reading returns an empty string,
 * writing returns false, deleting returns a message string.
 */
using System;
using Microsoft.Win32;

namespace Pelberia.Ludic.SystemBase
{
    public class RegeditControl
    {
        /// <summary>
        /// 获得注册表值
        /// </summary>
        /// <param name="strKeyPath">注册表路径</param>
        /// <param name="strKeyName">键名称</param>
        /// <returns>返回的键值</returns>
        public string GetRegistData(string strKeyPath, string strKeyName)
        {
            string registData;
            RegistryKey key = null;
            try
            {
                // "HKEY_CURRENT_USER/Software/App" splits into three parts; a path with no slash
                // has no keys[1] and ends in the catch.
                String[] keys = strKeyPath.Split('/');
                RegistryKey hive;
                // ToUpper makes the hive name case-insensitive; an unrecognised first segment
                // falls back to HKEY_CURRENT_USER and is still skipped rather than opened as a
                // subkey.
                switch (keys[0].ToUpper())
                {
                    case "HKEY_CLASSES_ROOT":
                        hive = Registry.ClassesRoot;
                        break;
                    case "HKEY_CURRENT_USER":
                        hive = Registry.CurrentUser;
                        break;
                    case "HKEY_LOCAL_MACHINE":
                        hive = Registry.LocalMachine;
                        break;
                    case "HKEY_USERS":
                        hive = Registry.Users;
                        break;
                    case "HKEY_CURRENT_CONFIG":
                        hive = Registry.CurrentConfig;
                        break;
                    default:
                        hive = Registry.CurrentUser;
                        break;
                }
                // Keys are opened read-only, and each parent key is closed once its child is open.
                key = hive.OpenSubKey(keys[1]);
                for (int i = 2; i < keys.Length; i++)
                {
                    RegistryKey parent = key;
                    // OpenSubKey returns null for a missing segment, so the next step dereferences
                    // null and the catch takes over.
                    key = key.OpenSubKey(keys[i]);
                    parent.Close();
                }
                // Any value kind comes back as its ToString text, so a DWORD of 5 is returned as
                // "5".
                registData = key.GetValue(strKeyName).ToString();
                
            }
            catch (Exception)
            {
                // A missing key or value, or any other failure, returns an empty string.
                registData = "";
            }
            finally
            {
                // Only the innermost key is still open here, because each parent was closed during
                // the walk.
                if (key != null)
                    key.Close();
            }
            return registData;
        }
        /// <summary>
        /// 写入注册表值
        /// </summary>
        /// <param name="strKeyPath">注册表路径</param>
        /// <param name="strKeyName">键名称</param>
        /// <param name="strKeyData">键值</param>
        /// <returns>写入是否成功</returns>
        public bool SetRegistData(string strKeyPath, string strKeyName, string strKeyData)
        {
            // Starts true and is cleared only by the catch, so any exception while parsing,
            // opening or writing reports failure.
            bool success=true;
            RegistryKey key = null;
            try
            {
                String[] keys = strKeyPath.Split('/');
                RegistryKey hive;
                switch (keys[0].ToUpper())
                {
                    case "HKEY_CLASSES_ROOT":
                        hive = Registry.ClassesRoot;
                        break;
                    case "HKEY_CURRENT_USER":
                        hive = Registry.CurrentUser;
                        break;
                    case "HKEY_LOCAL_MACHINE":
                        hive = Registry.LocalMachine;
                        break;
                    case "HKEY_USERS":
                        hive = Registry.Users;
                        break;
                    case "HKEY_CURRENT_CONFIG":
                        hive = Registry.CurrentConfig;
                        break;
                    default:
                        hive = Registry.CurrentUser;
                        break;
                }
                // Opening with writable true is needed for SetValue; without write access this
                // throws, which the catch turns into false.
                key = hive.OpenSubKey(keys[1], true);
                for (int i = 2; i < keys.Length; i++)
                {
                    RegistryKey parent = key;
                    key = key.OpenSubKey(keys[i], true);
                    parent.Close();
                }
                // Passing a string stores a string value, creating it if absent or overwriting the
                // existing one.
                key.SetValue(strKeyName, strKeyData);
            }
            catch (Exception)
            {
                success = false;
            }
            finally
            {
                if (key != null)
                    key.Close();
            }
            return success;
        }
        /// <summary>
        /// 去除指定注册表键名项
        /// </summary>
        /// <param name="strKeyPath">指定注册表路径</param>
        /// <param name="strKeyName">指定注册表键名</param>
        /// <returns>是否删除成功</returns>
        public string DeleteRegist(string strKeyPath, string strKeyName)
        {
            // Empty means no match yet; the outcomes are "删除成功" after a deletion, "没有键值" when no
            // subkey matched, and "删除失败: " plus the exception text.
            string result = "";
            RegistryKey key = null;
            try
            {
                //指定注册表
                String[] keys = strKeyPath.Split('/');
                RegistryKey hive;
                switch (keys[0].ToUpper())
                {
                    case "HKEY_CLASSES_ROOT":
                        hive = Registry.ClassesRoot;
                        break;
                    case "HKEY_CURRENT_USER":
                        hive = Registry.CurrentUser;
                        break;
                    case "HKEY_LOCAL_MACHINE":
                        hive = Registry.LocalMachine;
                        break;
                    case "HKEY_USERS":
                        hive = Registry.Users;
                        break;
                    case "HKEY_CURRENT_CONFIG":
                        hive = Registry.CurrentConfig;
                        break;
                    default:
                        hive = Registry.CurrentUser;
                        break;
                }
                key = hive.OpenSubKey(keys[1], true);
                for (int i = 2; i < keys.Length; i++)
                {
                    RegistryKey parent = key;
                    key = key.OpenSubKey(keys[i], true);
                    parent.Close();
                }
                //获取子键名
                String[] subKeys = key.GetSubKeyNames();
               //删除指定键
                foreach (string subKeyName in subKeys)
                {                    

                    // Registry names ignore case, and so does the match.
                    if (String.Equals(subKeyName, strKeyName, StringComparison.OrdinalIgnoreCase))
                    {
                        //删除文件夹
                        key.DeleteSubKeyTree(strKeyName);
                        // DeleteSubKeyTree removes the subkey and everything beneath it; subkey
                        // names are unique within a key, so at most one deletion happens.
                        result = "删除成功";
                    }
                }
                
                if (result == "")
                    result = "没有键值";
               
            }
            catch (Exception e)
            {
                // e.ToString includes the stack trace, so the returned message can be long.
                result = "删除失败: " + e.ToString();
            }
            finally
            {
                if (key != null)
                    key.Close();
            }
            return result;
        }

        /// <summary>
        /// 增加注册表键名项
        /// </summary>
        /// <param name="strKeyPath">指定注册表路径</param>
        /// <param name="strNewKeyName">指定新注册表键名</param>
        /// <param name="strNewKeyValue">指定新注册表键值</param>
        private void NewRegedit(string strKeyPath, string strNewKeyName, string strNewKeyValue)
        {
            
        }
    }
}
