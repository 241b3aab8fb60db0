/*
 * Base for print destinations: a silent flag fixed at construction, plus success, failure and
 * cancel callbacks that GeckoHtmlPrinter and RawPrinterHelper invoke when a job ends.
 */
using System;
using ReadyShipper.Printing.Operations;

namespace ReadyShipper.Printing.Targets;

public abstract class GeneralTarget
{
    public bool IsSilent { get; }
    
    public Action SuccessCallback { get; private set; }
    
    public Action FailureCallback { get; private set; }
    
    public Action CancelCallback { get; private set; }
    
    protected GeneralTarget(bool isSilent)
    {
        IsSilent = isSilent;
    }
    
    /// <summary>
    /// The With methods replace one callback and return the same instance for chaining.
    /// </summary>
    public GeneralTarget WithSuccessCallback(Action successCallback)
    {
        SuccessCallback = successCallback;
        return this;
    }
    
    public GeneralTarget WithFailureCallback(Action failureCallback)
    {
        FailureCallback = failureCallback;
        return this;
    }
    
    public GeneralTarget WithCancelCallback(Action cancelCallback)
    {
        CancelCallback = cancelCallback;
        return this;
    }
    
    /// <summary>
    /// Copies the operation's current delegates, so later changes to the operation's callbacks do
    /// not affect this target.
    /// </summary>
    public GeneralTarget WithOperationCallbacks(GeneralOperation operation)
    {
        return WithSuccessCallback(operation.SuccessCallback)
            .WithFailureCallback(operation.FailureCallback)
            .WithCancelCallback(operation.CancelCallback);
    }
}
