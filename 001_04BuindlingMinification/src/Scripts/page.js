// Fills the message box once the page has loaded.
window.onload = function () {
    var box = document.getElementById('message');
    box.textContent = greeting('bundles');
};
