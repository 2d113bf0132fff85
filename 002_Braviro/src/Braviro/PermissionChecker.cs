/*
 * Decides whether the action named by a key may go ahead and with which credentials, where null
 * means denied. Keys listed in the PassConfig setting, the key PermCanConfig, and unforced calls
 * with no environment terminal open a modal login. Other calls reuse the environment's terminal
 * entry. HasAccess only tests the result for null.
 */
using System;
using System.Collections;
using System.Windows.Forms;

using DorriNix;
using DorriNix.Welmevex;

using Norletia;
using Hashtable=System.Collections.Hashtable;

namespace Braviro
{
    class PermissionChecker
    {
        Documents.ReferenceData environment;
        internal PermissionChecker(Documents.ReferenceData _myEnv)
        {
           environment = _myEnv;
        }

        internal bool HasAccess(String key)
        {
            return GetAccess(key) != null;
        }

        internal bool HasAccess(String key, bool force)
        {
            return ResolveAccess(key, force) != null;
        }

        internal Documents.AliasEntry GetAccess(String key)
        {
            return ResolveAccess(key, false);
        }

        internal Documents.AliasEntry ResolveAccess(String key, bool force)
        {
            String passConfig = Norletia.MainForm.ReadConfigValue("PassConfig");
            // Forcing skips the terminal check, so a forced call prompts only for listed keys or
            // PermCanConfig.
            bool conControl = true;
            if (!force)
            {
                conControl = environment != null;
                if(conControl)
                    conControl = environment.Terminal != null;
            }
            if (!conControl || Norletia.MainForm.ContainsOption(passConfig, key) || key == "PermCanConfig")
            {
                if (Norletia.MainForm.IsSettingEnabled("useAlterAccess"))
                {
                    FenviNia.AppHelpers.ShowFormModal(new PasswordNumericForm(environment, key));
                }
                else
                {
                    FenviNia.AppHelpers.ShowFormModal(new LoginForm(environment, key));
                }
                // Whichever form was shown, the result is read from LoginForm's static
                // credentials.
                return LoginForm.CurrentCredentials;
            }

            // A forced call that needed no prompt gets an empty, non-null entry, so HasAccess
            // reports true.
            if (force)
                return new Documents.AliasEntry("", "");
            
            return environment.Terminal;
        }
        
    }
}
