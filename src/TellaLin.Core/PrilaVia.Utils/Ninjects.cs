/*
 * Exposes one shared Ninject StandardKernel, created at class initialization, via Kernel.
 */
using Ninject;

namespace PrilaVia.Utils {
    public static class Ninjects {
        static readonly IKernel NinjectKernel = new StandardKernel();
        public static IKernel Kernel {
            get { return NinjectKernel; }
        }
    }
}
