/*
 * A text box restricted to digits. OnPreviewKeyDown lets through Tab, Enter, Backspace, keypad
 * digits and top-row digits without Shift, including keys routed through an IME, and blocks
 * everything else, including Delete and the arrow keys. OnTextChanged catches text that arrived
 * some other way and removes the inserted run if the whole text no longer parses as a long.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;

namespace RealPresenceDesktop.View
{
    public class NumberTextBox : TextBox
    {
        protected override void OnPreviewKeyDown(System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == Key.Tab || e.Key == Key.Enter || e.Key == Key.Back)
            {
                e.Handled = false;
            }
            else if ((e.Key >= Key.NumPad0) && (e.Key <= Key.NumPad9))
            {
                e.Handled = false;
            }
            else if ((e.Key >= Key.D0) && (e.Key <= Key.D9))
            {
                // The key is blocked only when the modifiers are exactly Shift, so a digit pressed
                // with Shift plus another modifier still gets through.
                if (ModifierKeys.Shift != e.KeyboardDevice.Modifiers)
                {
                    e.Handled = false;
                }
                else
                {
                    e.Handled = true;
                }
            }
            else if (e.Key == Key.ImeProcessed)
            {
                if (e.ImeProcessedKey == Key.Tab || e.ImeProcessedKey == Key.Enter || e.ImeProcessedKey == Key.Back)
                {
                    e.Handled = false;
                }
                else if ((e.ImeProcessedKey >= Key.NumPad0) && (e.ImeProcessedKey <= Key.NumPad9))
                {
                    e.Handled = false;
                }
                else if ((e.ImeProcessedKey >= Key.D0) && (e.ImeProcessedKey <= Key.D9))
                {
                    if (ModifierKeys.Shift != e.KeyboardDevice.Modifiers)
                    {
                        e.Handled = false;
                    }
                    else
                    {
                        e.Handled = true;
                    }
                }
                else
                {
                    e.Handled = true;
                }
            }
            else
            {
                e.Handled = true;
            }
        }
        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            //sometimes handler didn't process textbox from simulator/bluetooth remote device, check input and process here.
            TextChange[] change = new TextChange[e.Changes.Count];
            e.Changes.CopyTo(change, 0);
            // Only the first change is examined. For example, typing "a" after "12" gives "12a" at
            // offset 2, which fails to parse, so one character is removed and the caret is placed
            // at 2.
            var offset = change[0].Offset;
            if (change[0].AddedLength > 0)
            {
                long i = 0;
                // Twenty digits also fail here because they overflow a long, so the digit that
                // tipped the text over is removed.
                if (!long.TryParse(Text, out i))
                {
                    // This guard keeps Remove from running past the end of the text.
                    if (Text.Length >= offset + change[0].AddedLength)
                    {
                        Text = Text.Remove(offset, change[0].AddedLength);
                        Select(offset, 0);
                    }
                }
            }
            // The base handler is called even after Text has been reassigned above.
            base.OnTextChanged(e);
            
        }

    }
}
