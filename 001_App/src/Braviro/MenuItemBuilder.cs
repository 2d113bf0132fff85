/*
 * Collects the settings for one menu entry: Create or the constructor fix the parent MenuNode,
 * key, label, click handler and ButtonSlot, and each With method sets one optional field and
 * returns the same builder so calls chain. Optional fields stay null until set.
 */
using System;
using System.Windows.Forms;
using KEvents;
using System.Drawing;
using FenviNia;

namespace Braviro
{
    class MenuItemBuilder
    {
        internal MenuNode node;
        internal string key;
        internal string label;
        internal EventHandler clickHandler;
        internal ButtonSlot style;
        internal EntityBase action;
        internal PaintEventHandler paintHandler;
        internal string tooltip;
        internal string hint;
        internal Image icon;

        internal MenuItemBuilder(MenuNode node, string key, string label, EventHandler _clickEvent, ButtonSlot style)
        {
            this.node = node;
            this.key = key;
            this.label = label;
            this.clickHandler = _clickEvent;
            this.style = style;
        }

        internal static MenuItemBuilder Create(MenuNode node, string key, string label, EventHandler clickHandler, ButtonSlot style)
        {
            return new MenuItemBuilder(node, key, label, clickHandler, style);
        }
        internal MenuItemBuilder WithAction(EntityBase action)
        {
            this.action = action;
            return this;
        }
        internal MenuItemBuilder WithPaint(PaintEventHandler paintHandler)
        {
            this.paintHandler = paintHandler;
            return this;
        }
        internal MenuItemBuilder WithTooltip(string tooltip)
        {
            this.tooltip = tooltip;
            return this;
        }

        internal MenuItemBuilder WithHint(string hint)
        {
            this.hint = hint;
            return this;
        }

        /// <summary>
        /// Replaces any icon set before with the image from ResourcesBraviro.
        /// </summary>
        internal MenuItemBuilder WithBigArrowIcon()
        {
            this.icon = DorriNix.ResourcesBraviro.UI_ButtonBigArrow;
            return this;
        }
    }
}
