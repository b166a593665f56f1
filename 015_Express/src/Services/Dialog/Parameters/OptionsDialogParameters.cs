/*
 * Title, message and choices for an options dialog. ProcessHUDService stamps each option with the
 * dialog id and passes Vertical to the dialog's Show.
 */
using System;
using System.Collections.Generic;
using Express.Interfaces.Dialog;
using Express.Models;

namespace Express.Services.Dialog.Parameters
{
    public class OptionsDialogParameters : DialogParameters
    {
        public OptionsDialogParameters(string title, string message, IEnumerable<DialogOption> options) 
        {
            Title = title;
            Message = message;
            Options = options;
        }

        /// <summary>
        /// Adds a handler that the options dialog receives for taps outside it.
        /// </summary>
        public OptionsDialogParameters(string title, string message, IEnumerable<DialogOption> options, EventHandler tapOutsideHandler) : this(title, message, options)
        {
            TapOutsideHandler = tapOutsideHandler;
        }

        public string Message { get; set; }
        public EventHandler TapOutsideHandler { get; set; }
        public IEnumerable<DialogOption> Options { get; set; }
        /// <summary>
        /// Vertical defaults to false and can only be set after construction.
        /// </summary>
        public bool Vertical { get; set; }
    }
}
