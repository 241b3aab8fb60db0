/*
 * Re-declares Process.Start as virtual so subclasses can override launching; the base version just
 * calls Process.Start.
 */
namespace ReadyShipper.Diagnostic;

using System.Diagnostics;

public class ProcessProxy : Process {
    public virtual new bool Start() {
        return base.Start();
    }
}
