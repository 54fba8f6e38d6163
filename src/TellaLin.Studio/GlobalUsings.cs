// PrilaVia.Utils.Action (011) would make every `Action` of a file importing System and PrilaVia.Utils ambiguous;
// 042 means System.Action throughout.
global using Action = System.Action;
// TellaLinStudioViewModel imports both TellaLin.Metro.Wpf.Controller and TellaLin.MVVM.Controller; 042 sets and means the MVVM kernel.
global using Kernel = TellaLin.MVVM.Controller.Kernel;
