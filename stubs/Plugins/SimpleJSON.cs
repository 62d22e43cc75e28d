// Stands in for the SimpleJSON parser: the game imports the namespace and uses nothing from it.

namespace SimpleJSON {
}
