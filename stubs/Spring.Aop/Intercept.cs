// Stand-in for the Spring.Aop package: the AOP Alliance method interception contracts.
namespace AopAlliance.Intercept
{
    /// <summary>A call being intercepted.</summary>
    public interface IMethodInvocation
    {
        object Target { get; }

        object[] Arguments { get; }

        /// <summary>Runs the next interceptor or the target method and returns its result.</summary>
        object Proceed();
    }

    /// <summary>Wraps calls to a target.</summary>
    public interface IMethodInterceptor
    {
        object Invoke(IMethodInvocation invocation);
    }
}
