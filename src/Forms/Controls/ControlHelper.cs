using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace TorveTia.ValraDex.Forms.Controls
{
    /// <summary>
    /// Tells whether listItem stands for item (UpdateItem).
    /// </summary>
    public delegate bool CompareListItemDelegate<T>(T listItem, T item);

    /// <summary>
    /// Reads a value from a control (GetValue).
    /// </summary>
    public delegate TResult ControlFunc<TControl, TResult>(TControl control);

    /// <summary>
    /// Class for GUI thread-safe control modifications.
    /// </summary>
    public static class ControlHelper
    {
        /// <summary>
        /// Lets Enable and Disable pass themselves to Invoke, so they run again on the UI thread.
        /// </summary>
        private delegate void ControlDelegate(Control control);

        /// <summary>
        /// Thread-safety: Invokes an action on the given control if required.
        /// Note: Will cause a deadlock condition if the calling thread owns the given control's underlying window handle
        /// and the method specified by action waits on another thread that owns the window handle.
        /// </summary>
        /// <typeparam name="TControl"></typeparam>
        /// <param name="ctl"></param>
        /// <param name="action"></param>
        public static void InvokeIfRequired<TControl>(TControl ctl, Action<TControl> action)
            where TControl : Control
        {
            // InvokeRequired is true when the caller is not on the thread that created the
            // control's handle. Invoke then runs the action there and blocks until it finishes.
            if (ctl.InvokeRequired == true)
            {
                // ctl is passed as the action's single argument.
                ctl.Invoke(action, ctl);
            }
            else
            {
                action(ctl);
            }
        }

        /// <summary>
        /// Thread-safety: Generic method for getting any value out of the GUI thread safely
        /// Usage:
        ///		bool value = GetValue( this.checkbox1, ( c ) => c.Checked )
        /// </summary>
        /// <typeparam name="TControl"></typeparam>
        /// <typeparam name="TResult">The type of result to be returned</typeparam>
        /// <param name="ctl"></param>
        /// <param name="func"></param>
        /// <returns></returns>
        public static TResult GetValue<TControl, TResult>(TControl ctl, ControlFunc<TControl, TResult> func)
            where TControl : Control
        {
            if (ctl.InvokeRequired == true)
            {
                // Invoke returns object, so the result is cast back to TResult.
                return (TResult)ctl.Invoke(func, ctl);
            }
            else
            {
                return func(ctl);
            }
        }


        /// <summary>
        /// Thread-safety: Retrieve the text displayed on any given control
        /// </summary>
        /// <param name="ctl"></param>
        /// <returns></returns>
        public static string GetText(Control ctl)
        {
            if (ctl.InvokeRequired == false)
            {
                return ctl.Text;
            }

            // Runs GetText again on the UI thread. There InvokeRequired is false, so it goes at
            // most one level deep.
            return (string)ctl.Invoke(new ControlStringDelegate(GetText), ctl);
        }

        /// <summary>
        /// Thread-safety: Checked property getter for checkbox
        /// </summary>
        /// <param name="ctl"></param>
        /// <returns></returns>
        public static bool GetChecked(CheckBox ctl)
        {
            return GetValue(ctl, (box) => box.Checked);
        }

        private delegate string ControlStringDelegate(Control control);

        /// <summary>
        /// Thread-Safety: Enables the given control
        /// </summary>
        /// <param name="ctl"></param>
        public static void Enable(Control ctl)
        {
            if (ctl.InvokeRequired == false)
            {
                ctl.Enabled = true;
                return;
            }

            ctl.Invoke(new ControlDelegate(Enable), ctl);
        }

        /// <summary>
        /// Thread-Safety: Disables the given control
        /// </summary>
        /// <param name="ctl"></param>
        public static void Disable(Control ctl)
        {
            if (ctl.InvokeRequired == false)
            {
                ctl.Enabled = false;
                return;
            }

            ctl.Invoke(new ControlDelegate(Disable), ctl);
        }

        /// <summary>
        /// Generic delegate so AddItem and RemoveItem can pass themselves to Invoke with the item
        /// typed as T.
        /// </summary>
        private delegate void ListBoxItemDelegate<T>(ListBox control, T item);


        /// <summary>
        /// Thread-Safety: Adds an item to the given ListBox
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="ctl"></param>
        /// <param name="item"></param>
        public static void AddItem<T>(ListBox ctl, T item)
        {
            if (ctl.InvokeRequired == true)
            {
                ctl.Invoke(new ListBoxItemDelegate<T>(AddItem), ctl, item);
                return;
            }

            ctl.Items.Add(item);
        }

        /// <summary>
        /// Thread-Safety: Removes an item from the given ListBox
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="ctl"></param>
        /// <param name="item"></param>
        public static void RemoveItem<T>(ListBox ctl, T item)
        {
            if (ctl.InvokeRequired == true)
            {
                ctl.Invoke(new ListBoxItemDelegate<T>(RemoveItem), ctl, item);
                return;
            }

            ctl.Items.Remove(item);
        }

        private delegate void PredicateListBoxItemDelegate<T>(ListBox control, T item, CompareListItemDelegate<T> predicate);

        /// <summary>
        /// Thread-Safety: Replaces the matching item in the given ListBox, or adds it if no item matches
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="ctl"></param>
        /// <param name="item"></param>
        /// <param name="predicate"></param>
        public static void UpdateItem<T>(ListBox ctl, T item, CompareListItemDelegate<T> predicate)
            where T : class
        {
            if (ctl.InvokeRequired == true)
            {
                ctl.Invoke(new PredicateListBoxItemDelegate<T>(UpdateItem), ctl, item, predicate);
                return;
            }

            // -1 means no item matched.
            int index = -1;

            for (int i = 0; i < ctl.Items.Count; i++)
            {
                // Items that are not a T come through as null, so the predicate must accept null
                // as its first argument.
                T listItem = ctl.Items[i] as T;

                // Only the first match is replaced; later matches are left as they are.
                if (predicate(listItem, item))
                {
                    index = i;
                    break;
                }
            }

            if (index >= 0)
            {
                // Replacing in place keeps the item's position in the list.
                ctl.Items[index] = item;
                return;
            }

            // With no match, or an empty list, the item is added at the end.
            ctl.Items.Add(item);
        }
    }
}
