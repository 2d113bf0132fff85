/*
 * A log entry tied to a parent: it registers in the parent's file, and its PARENT attribute holds
 * the parent's Scope::Label key.
 */
namespace Documents
{
    class ChildLogEntry : LogEntry
    {
        internal LogEntry Parent;


        internal ChildLogEntry(LogEntry parent, string label, ParentLogDefinition attributeBuilder ): base( parent.File, label, attributeBuilder)
        {
            Parent = parent;
            SetParent(Parent.GetKey());
        }


        private void SetParent(string key) => this .SetAttribute("PARENT", key);
    }
}
