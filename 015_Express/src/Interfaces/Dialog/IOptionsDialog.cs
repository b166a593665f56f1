/*
 * Extends IDialog with a title, a message, a sequence of DialogOption choices and an outside-tap
 * handler, all settable before Show is called.
 */
using Express.Models;
using System;
using System.Collections.Generic;

namespace Express.Interfaces.Dialog
{
    public interface IOptionsDialog : IDialog
    {
        string Title { get; set; }

        string Message { get; set; }

        IEnumerable<DialogOption> Options { get; set; }

        EventHandler TapOutsideHandler { get; set; }

        /// <summary>
        /// The vertical flag defaults to false.
        /// </summary>
        void Show(bool vertical = false);
    }
}
