/*
 * Holds a key and its value, where the value is either given directly or looked up by key in an
 * InvoiceData's Labels.
 */
using App.Invoicing;
namespace App.Invoicing
{
    class EnvironmentEntry
    {
        internal string Value; // ALias
        internal string Key; // Name
        InvoiceData environment;
        internal EnvironmentEntry(string key, string alias )
        {
            this.Key = key ;
            this.Value = alias;
        }
        internal EnvironmentEntry(InvoiceData _myEnv , string key)
        {
            this.environment = _myEnv;
            this.Key = key;
            // Runs after environment and Key are set. If Labels is null, Value stays null.
            this.ResolveValue();
        }
        internal void ResolveValue()
        {
            if (this.environment.Labels != null)
            {
                this.Value = this.environment.Labels[this.Key];
            }
        }

    }
}
