// The back office's pickers: each <zenvalix-multi-picker form-name="..." pre-selected-values="..."> becomes a text field
// of that name holding the picked ids (comma-separated), which the screen reads back from the posted form.
document.addEventListener("DOMContentLoaded", function () {
    var pickers = document.getElementsByTagName("zenvalix-multi-picker");
    while (pickers.length > 0) {
        var field = document.createElement("input");
        field.type = "text";
        field.name = pickers[0].getAttribute("form-name");
        field.value = pickers[0].getAttribute("pre-selected-values") || "";
        pickers[0].parentNode.replaceChild(field, pickers[0]);
    }
});
