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
            // Path segments are separated by '/', and the first is a hive name matched without
            // regard to case. An unknown hive falls back to HKEY_CURRENT_USER and that segment is
            // dropped. At least two segments are required.
            string registData;
            RegistryKey software = null;
            try
            {
                String[] keys = strKeyPath.Split('/');
                RegistryKey hkml;
                switch (keys[0].ToUpper())
                {
                    case "HKEY_CLASSES_ROOT":
                        hkml = Registry.ClassesRoot;
                        break;
                    case "HKEY_CURRENT_USER":
                        hkml = Registry.CurrentUser;
                        break;
                    case "HKEY_LOCAL_MACHINE":
                        hkml = Registry.LocalMachine;
                        break;
                    case "HKEY_USERS":
                        hkml = Registry.Users;
                        break;
                    case "HKEY_CURRENT_CONFIG":
                        hkml = Registry.CurrentConfig;
                        break;
                    default:
                        hkml = Registry.CurrentUser;
                        break;
                }
                // Keys are opened read-only, and each parent key is closed once its child is open.
                software = hkml.OpenSubKey(keys[1]);
                for (int i = 2; i < keys.Length; i++)
                {
                    RegistryKey parent = software;
                    software = software.OpenSubKey(keys[i]);
                    parent.Close();
                }
                registData = software.GetValue(strKeyName).ToString();
                
            }
            catch (Exception)
            {
                // A missing key or value, or any other failure, returns an empty string.
                registData = "";
            }
            finally
            {
                if (software != null)
                    software.Close();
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
            // Writes the value as a string. Missing keys are not created, and every failure
            // returns false.
            bool registData=true;
            RegistryKey software = null;
            try
            {
                String[] keys = strKeyPath.Split('/');
                RegistryKey hkml;
                switch (keys[0].ToUpper())
                {
                    case "HKEY_CLASSES_ROOT":
                        hkml = Registry.ClassesRoot;
                        break;
                    case "HKEY_CURRENT_USER":
                        hkml = Registry.CurrentUser;
                        break;
                    case "HKEY_LOCAL_MACHINE":
                        hkml = Registry.LocalMachine;
                        break;
                    case "HKEY_USERS":
                        hkml = Registry.Users;
                        break;
                    case "HKEY_CURRENT_CONFIG":
                        hkml = Registry.CurrentConfig;
                        break;
                    default:
                        hkml = Registry.CurrentUser;
                        break;
                }
                software = hkml.OpenSubKey(keys[1], true);
                for (int i = 2; i < keys.Length; i++)
                {
                    RegistryKey parent = software;
                    software = software.OpenSubKey(keys[i], true);
                    parent.Close();
                }
                software.SetValue(strKeyName, strKeyData);
            }
            catch (Exception)
            {
                registData = false;
            }
            finally
            {
                if (software != null)
                    software.Close();
            }
            return registData;
        }
        /// <summary>
        /// 去除指定注册表键名项
        /// </summary>
        /// <param name="strKeyPath">指定注册表路径</param>
        /// <param name="strKeyName">指定注册表键名</param>
        /// <returns>是否删除成功</returns>
        public string DeleteRegist(string strKeyPath, string strKeyName)
        {
            // Removes the whole subkey tree named strKeyName, not a value. Returns a status text:
            // success, "没有键值" when nothing matched, or the failure text.
            string result = "";
            RegistryKey software = null;
            try
            {
                //指定注册表
                String[] keys = strKeyPath.Split('/');
                RegistryKey hkml;
                switch (keys[0].ToUpper())
                {
                    case "HKEY_CLASSES_ROOT":
                        hkml = Registry.ClassesRoot;
                        break;
                    case "HKEY_CURRENT_USER":
                        hkml = Registry.CurrentUser;
                        break;
                    case "HKEY_LOCAL_MACHINE":
                        hkml = Registry.LocalMachine;
                        break;
                    case "HKEY_USERS":
                        hkml = Registry.Users;
                        break;
                    case "HKEY_CURRENT_CONFIG":
                        hkml = Registry.CurrentConfig;
                        break;
                    default:
                        hkml = Registry.CurrentUser;
                        break;
                }
                software = hkml.OpenSubKey(keys[1], true);
                for (int i = 2; i < keys.Length; i++)
                {
                    RegistryKey parent = software;
                    software = software.OpenSubKey(keys[i], true);
                    parent.Close();
                }
                //获取子键名
                String[] subKeys = software.GetSubKeyNames();
               //删除指定键
                foreach (string key in subKeys)
                {                    

                    // Registry names ignore case, and so does the match.
                    if (String.Equals(key, strKeyName, StringComparison.OrdinalIgnoreCase))
                    {
                        //删除文件夹
                        software.DeleteSubKeyTree(strKeyName);
                        result = "删除成功";
                    }
                }
                
                if (result == "")
                    result = "没有键值";
               
            }
            catch (Exception e)
            {
                result = "删除失败: " + e.ToString();
            }
            finally
            {
                if (software != null)
                    software.Close();
            }
            return result;
        }

        /// <summary>
        /// 增加注册表键名项
        /// </summary>
        /// <param name="strKeyPath"></param>指定注册表路径
        /// <param name="strNewKeyName"></param>指定新注册表键名
        /// <param name="stNewKeyValue"></param>指定新注册表键值
        private void NewRegedit(string strKeyPath, string strNewKeyName, string strNewKeyValue)
        {
            
        }
    }
}
