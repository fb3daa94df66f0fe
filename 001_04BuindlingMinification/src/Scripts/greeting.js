// Builds the text that the page shows.
function greeting(name) {
    /* The name is shown as it is given. */
    return "Hello, " + name + "! // This text keeps its slashes.";
}
