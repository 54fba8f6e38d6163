// PrilaVia.Utils.Action (011) would make every `Action` of a file importing System and PrilaVia.Utils ambiguous;
// 034 means System.Action throughout.
global using Action = System.Action;
