// Stand-in for the outside drop-down menu script (mtDropDown) that the front menu loads as /js/menujs.js
// and that the menu scripts written by admin/menu.aspx (js/menu.js, enmenu.js, cnhtmlmenu.js, enhtmlmenu.js)
// call. Only the members they call: each menu's items show in a box under its element while the pointer is
// over the element or the box. run.sh copies this file into the web root's js/ folder.
var mtDropDown = {
    direction: { down: "down" },
    reference: { bottomLeft: "bottomLeft" },
    sets: [],
    isSupported: function () {
        return !!(document.getElementById && document.createElement);
    },
    renderAll: function () {
        for (var i = 0; i < mtDropDown.sets.length; i++) {
            var set = mtDropDown.sets[i];
            for (var j = 0; j < set.menus.length; j++) {
                set.menus[j].render(set);
            }
        }
    }
};

function mtDropDownSet(direction, x, y, reference) {
    this.x = x;
    this.y = y;
    this.menus = [];
    mtDropDown.sets.push(this);
}

mtDropDownSet.prototype.addMenu = function (element) {
    var menu = new mtDropDownMenu(element);
    this.menus.push(menu);
    return menu;
};

function mtDropDownMenu(element) {
    this.element = element;
    this.items = [];
}

mtDropDownMenu.prototype.addItem = function (text, url) {
    this.items.push({ text: text, url: url });
};

mtDropDownMenu.prototype.render = function (set) {
    var element = this.element;
    if (!element || this.items.length == 0) {
        return;
    }
    var box = document.createElement("div");
    box.className = "mtDropDown";
    box.style.cssText = "position:absolute;display:none;z-index:100;background:#fff;border:1px solid #999;padding:2px;";
    for (var i = 0; i < this.items.length; i++) {
        var link = document.createElement("a");
        link.href = this.items[i].url;
        link.innerHTML = this.items[i].text;
        link.style.display = "block";
        box.appendChild(link);
    }
    document.body.appendChild(box);
    var timer = null;
    var show = function () {
        clearTimeout(timer);
        var rect = element.getBoundingClientRect();
        box.style.left = (rect.left + window.pageXOffset + set.x) + "px";
        box.style.top = (rect.bottom + window.pageYOffset + set.y) + "px";
        box.style.display = "block";
    };
    var hide = function () {
        timer = setTimeout(function () { box.style.display = "none"; }, 300);
    };
    element.onmouseover = show;
    element.onmouseout = hide;
    box.onmouseover = show;
    box.onmouseout = hide;
};
