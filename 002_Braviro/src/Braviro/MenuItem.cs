using FenviNia;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Braviro
{
    /// <summary>
    /// Estructura para el funcionamiento de las pestañas virtuales.
    /// </summary>
    internal class MenuItem
    {
        internal MenuItem Parent;
        internal string Key;
        internal string Label;
        internal List<MenuItem> Children = new List<MenuItem>();
        /// <summary>
        /// Every node below this one, so FindByName needs no tree walk.
        /// </summary>
        private List<MenuItem> _descendants = new List<MenuItem>();
        internal bool IsEnabled;
        internal int Index = -1;
        internal int Level;
        internal static string SearchName = "";
        internal int ItemLimit = 900000;
        internal System.Drawing.Color Color;
        internal System.Drawing.Image Icon;
        internal ServiceHandle Command;
        internal string Tooltip;
        internal string Hint;
        internal bool IsExpanded = true;
        internal System.EventHandler Click;
        internal PaintEventHandler Paint;
        /// <summary>
        /// construye la pestaña
        /// </summary>
        internal MenuItem()
        {
        }

        internal MenuItem(string tag, string path)
        {
            Key = tag;
            Label = path;
        }

        /// <summary>
        /// crea los hijos.
        /// </summary>
        /// <param name="tag">tag del hijo</param>
        /// <param name="path">ruta</param>
        /// <returns>el child</returns>
        internal MenuItem AddChild(string tag, string path)
        {
            MenuItem child = new MenuItem(tag, path);
            child.Parent = this;
            Children.Add(child);
            // Registers the child with this node and every ancestor above it.
            RegisterDescendant(child);
            return child;
        }

        /// <summary>
        /// registro de todos los descendientes para poder buscarlos de una vez.
        /// </summary>
        /// <param name="child"></param>
        internal void RegisterDescendant(MenuItem child)
        {
            // Walks up through Parent, so each ancestor lists the new node.
            _descendants.Add(child);
            if (Parent != null)
                Parent.RegisterDescendant(child);
        }

        /// <summary>
        /// busca entre los descendientes por el tag; devuelve null si no encuentra nada
        /// </summary>
        /// <param name="tag"></param>
        /// <returns></returns>
        internal MenuItem FindByName(string tag)
        {
            // The tag goes through the static SearchName because List.Find takes a one-argument
            // predicate. It is shared by all items.
            SearchName = tag;
            // Returns the first match in registration order. The item itself is not searched.
            return _descendants.Find(MatchesName);
        }

        internal static bool MatchesName(MenuItem section)
        {
            return section.Key == SearchName;
        }
    }
}
