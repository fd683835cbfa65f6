// Stand-in for the Prime31 plug-in namespace: the menu names it and calls nothing of it.
namespace Prime31 {
}
