/*
 * Shows trace output in a WPF text box, queuing every append on the box's dispatcher so writes
 * from any thread touch the control only on its own thread.
 */
using System;
using System.Diagnostics;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
namespace ReadyShipper.Diagnostic.Logs; 

public class GuiTraceListener : TraceListener
{
    private TextBoxBase _output;
    public GuiTraceListener(TextBoxBase output)
    {
        Name = "Trace";
        _output = output;
    }

    public override void Write(string message)
    {
        Action append = delegate { _output.AppendText(message); };

        _output.Dispatcher.BeginInvoke(append);
    }

    public override void WriteLine(string message)
    {
        Write(message + Environment.NewLine);
    }
}
