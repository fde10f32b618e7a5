using Frontend.Infrastructure.BugReporting;
using Galtenix.Client;
using Galtenix.Client.Configuration;
using Galtenix.Client.ErrorHandling;
using Ninject;
using Xunit;

namespace Galtenix.Tests.GaltenixClient;

public class ErrorHandlingTests
{
    private sealed class Recorder : IErrorHandler
    {
        public readonly List<object> Handled = new();
        public void HandleException(Exception exception) => Handled.Add(exception);
        public void HandleError(string error) => Handled.Add(error);
        public Task HandleExceptionAsync(Exception exception, CancellationToken cancellationToken = default) => Task.CompletedTask;
    }

    // The client takes its unhandled-error handler from the container at the start and
    // hooks it to the app domain, the task scheduler and the binding-error listener; each hands
    // its error to the container's error handler (a thrown non-exception object is dropped, an
    // unobserved task error is marked observed).
    [Fact]
    public void Unhandled_errors_of_each_source_reach_the_containers_error_handler()
    {
        using var kernel = new StandardKernel(new ClientModule());
        var recorder = new Recorder();
        kernel.Rebind<IErrorHandler>().ToConstant(recorder);
        var handler = kernel.Get<Galtenix.Client.UnhandledExceptionEventHandler>();
        var domainError = new InvalidOperationException("domain");
        var taskError = new AggregateException(new InvalidOperationException("task"));
        var unobserved = new UnobservedTaskExceptionEventArgs(taskError);

        handler.HandleCurrentDomainException(this, new UnhandledExceptionEventArgs(domainError, false));
        handler.HandleCurrentDomainException(this, new UnhandledExceptionEventArgs("not an exception", false));
        handler.HandleUnobservedTaskSchedulerException(this, unobserved);
        handler.HandleCustomError("binding");

        Assert.Equal(new object[] { domainError, taskError, "binding" }, recorder.Handled);
        Assert.True(unobserved.Observed);
    }

    // The binding-error listener passes on a trace (its fragments up to the line end) only
    // when it tells of an exception.
    [Fact]
    public void Only_binding_traces_that_tell_of_an_exception_are_passed_on_whole()
    {
        using var listener = new ExceptionTraceListener();
        var caught = new List<string>();
        listener.TraceCaught += caught.Add;

        listener.Write("Cannot get 'Name' value: ");
        listener.WriteLine("System.NullReferenceException");
        listener.WriteLine("Path error: 'Nam' property not found");
        listener.Write("TargetInvocationEXCEPTION in converter");
        listener.Flush();

        Assert.Equal(new[] { "Cannot get 'Name' value: System.NullReferenceException", "TargetInvocationEXCEPTION in converter" }, caught);
    }
}
