using System;
using System.Windows.Forms;
using Microsoft.Win32;

namespace Jaltafen.RegistryTools
{
    /// <summary>
    /// Clase para trabajar con las variables persistentes de la aplicacion en el Registro
    /// </summary>
    public abstract class RegSettings
    {
        /// <summary>
        /// Path del registro donde se trabaja
        /// </summary>
        private static string registryPath = String.Format(@"Software\{0}\{1}", Application.CompanyName, Application.ProductName);

        /// <summary>
        /// Constructor default
        /// </summary>
        private RegSettings()
        {
        }

        /// <summary>
        /// Devuelve un string desde el registro
        /// </summary>
        /// <param name="name">Nombre</param>
        /// <returns>Valor del registro</returns>
        public static string GetStringValue(string name)
        {
            // An empty subKey selects the base application key.
            return GetStringValue(string.Empty, name);
        }

        /// <summary>
        /// Devuelve un string desde el registro
        /// </summary>
        /// <param name="subKey">Subclave</param>
        /// <param name="name">Nombre</param>
        /// <returns>Valor del registro</returns>
        public static string GetStringValue(string subKey, string name)
        {
            RegistryKey rk = null;

            try
            {
                rk = Registry.CurrentUser.OpenSubKey(registryPath);

                // An empty subKey reads straight from the base application key. A null subKey
                // throws here and is caught like any other failure.
                if (subKey.Length > 0)
                {
                    using (RegistryKey appKey = rk)
                        rk = appKey.OpenSubKey(subKey);
                }

                // A missing key makes OpenSubKey return null, and a missing value makes GetValue
                // return null. Either case throws here and ends in the catch, so null means
                // "absent or unreadable".
                return rk.GetValue(name).ToString();
            }
            catch
            {
                return null;
            }
            finally
            {
                if (rk != null)
                {
                    rk.Close();
                }
            }     
        }

        /// <summary>
        /// Devuelve un entero del registro
        /// </summary>
        /// <param name="name">Nombre</param>
        /// <param name="val">Valor obtenido</param>
        /// <returns>True o false si devolvio true</returns>
        public static bool GetIntValue(string name, ref int val)
        {
            // An empty subKey selects the base application key, and val is only written when
            // parsing succeeds.
            return GetIntValue(string.Empty, name, ref val);
        }

        /// <summary>
        /// Devuelve un entero del registro
        /// </summary>
        /// <param name="subKey">Subclave</param>
        /// <param name="name">Nombre</param>
        /// <param name="val">Valor obtenido</param>
        /// <returns>True o false si devolvio true</returns>
        public static bool GetIntValue(string subKey, string name, ref int val)
        {
            RegistryKey rk = null;

            try
            {
                rk = Registry.CurrentUser.OpenSubKey(registryPath);

                if (subKey.Length > 0)
                {
                    using (RegistryKey appKey = rk)
                        rk = appKey.OpenSubKey(subKey);
                }

                // The value is parsed from its text form, so a DWORD 42 or a string "42" both give
                // 42. On any failure val keeps its previous value and false is returned.
                val = int.Parse(rk.GetValue(name).ToString());

                return true;
            }
            catch
            {
                return false;
            }
            finally
            {
                if (rk != null)
                {
                    rk.Close();
                }
            }
        }

        /// <summary>
        /// Devuelve un booleano desde el registro
        /// </summary>
        /// <param name="name">Nombre</param>
        /// <param name="val">Valor obtenido</param>
        /// <returns>True o false si devolvio true</returns>
        public static bool GetBoolValue(string name, ref bool val)
        {
            return GetBoolValue(string.Empty, name, ref val);
        }

        /// <summary>
        /// Devuelve un booleano desde el registro
        /// </summary>
        /// <param name="subKey">Subclave</param>
        /// <param name="name">Nombre</param>
        /// <param name="val">Valor obtenido</param>
        /// <returns>True o false si devolvio true</returns>
        public static bool GetBoolValue(string subKey, string name, ref bool val)
        {
            RegistryKey rk = null;

            try
            {
                rk = Registry.CurrentUser.OpenSubKey(registryPath);

                if (subKey.Length > 0)
                {
                    using (RegistryKey appKey = rk)
                        rk = appKey.OpenSubKey(subKey);
                }

                // bool.Parse accepts only "True" or "False", ignoring case. SetValue stores a bool
                // as the string "True", which reads back fine, but a DWORD 1 reads as "1" and
                // fails.
                val = bool.Parse(rk.GetValue(name).ToString());

                return true;
            }
            catch
            {
                return false;
            }
            finally
            {
                if (rk != null)
                {
                    rk.Close();
                }
            }
        }

        /// <summary>
        /// Setea en modo persistente una variable del Registro 
        /// </summary>
        /// <param name="name">Nombre de la variable</param>
        /// <param name="val">Valor de la variable</param>
        /// <returns>True si fue exitoso</returns>
        public static bool SetValue(string name, object val)
        {
            return SetValue(string.Empty, name, val);
        }

        /// <summary>
        /// Setea en modo persistente una variable del Registro 
        /// </summary>
        /// <param name="subKey">Path extra sobre la aplicacion</param>
        /// <param name="name">Nombre de la variable</param>
        /// <param name="val">Valor de la variable</param>
        /// <returns>True si fue exitoso</returns>
        public static bool SetValue(string subKey, string name, object val)
        {
            RegistryKey rk = null;

            try
            {
                // CreateSubKey opens the key for writing and creates it and any missing parents,
                // so a first save works on a clean profile.
                rk = Registry.CurrentUser.CreateSubKey(registryPath);

                if (subKey.Length > 0)
                {
                    using (RegistryKey appKey = rk)
                        rk = appKey.CreateSubKey(subKey);
                }

                // The stored kind follows the type of val: an int becomes a DWORD, a byte[]
                // becomes binary, and other objects are stored as their string form.
                rk.SetValue(name, val);

                return true;
            }
            catch
            {
                return false;
            }
            finally
            {
                if (rk != null)
                {
                    rk.Close();
                }
            }
        }

        /// <summary>
        /// Devuelve un objeto desde el registro
        /// </summary>
        /// <param name="name">Nombre</param>
        /// <returns>Valor del registro</returns>
        public static object GetValue(string name)
        {
            return GetValue(string.Empty, name);
        }

        /// <summary>
        /// Devuelve un objeto desde el registro
        /// </summary>
        /// <param name="subKey">Subclave</param>
        /// <param name="name">Nombre</param>
        /// <returns>Valor del registro</returns>
        public static object GetValue(string subKey, string name)
        {
            RegistryKey rk = null;

            try
            {
                rk = Registry.CurrentUser.OpenSubKey(registryPath);

                if (subKey.Length > 0)
                {
                    using (RegistryKey appKey = rk)
                        rk = appKey.OpenSubKey(subKey);
                }

                // Unlike the other getters, a missing key or subkey is not turned into a default
                // here. The exception reaches the caller, while a missing value name still returns
                // null.
                return rk.GetValue(name);
            }
            catch(Exception ex)
            {
                throw ex;
            }
            finally
            {
                if (rk != null)
                {
                    rk.Close();
                }
            }
        }

        /// <summary>
        /// Borra una subclave del registro
        /// </summary>
        /// <param name="subKey">Subclave</param>
        public static void DeleteSubKey(string subKey)
        {
            // This removes the subkey together with all its values and nested keys. It throws if
            // the subkey does not exist, because this overload does not ignore a missing key.
            Registry.CurrentUser.DeleteSubKeyTree(registryPath + @"\" + subKey);
        }

        /// <summary>
        /// Obtiene o establece el path del registro donde se guardan los valores
        /// </summary>
        public static string RegistryPath
        {
            get
            {
                return registryPath;
            }
            set
            {
                // The new path applies to every later call in the process and is always taken
                // relative to HKEY_CURRENT_USER.
                registryPath = value;
            }
        }
    }
}
