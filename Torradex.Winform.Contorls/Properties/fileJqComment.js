// The comment page's script (CommentControl writes it to Templates/jqComment.js after a "var version" line).
// CommentControl calls these functions through InvokeScript; the page calls back through window.external, the
// control's ComScriptAccess (QuoteComment, PreviewImage).
var settings = { isGrouped: false, maxImageWidth: 400 };

// The block a comment of this group goes into: the list itself, or the group's block, made on first use.
function commentBlock(group) {
    var $list = $("#comments");
    if (!settings.isGrouped || !group) {
        return $list;
    }
    var $block = $list.children(".group").filter(function () { return $(this).data("group") === group; });
    if ($block.length === 0) {
        $block = $('<div class="group"></div>').data("group", group)
            .append($('<div class="group-name"></div>').text(group)).appendTo($list);
    }
    return $block;
}

// json: one CommentVo; filterKey: the filter shown (null or "" shows every comment); group: its group name.
function appendComment(json, filterKey, group) {
    var c = JSON.parse(json);
    var $item = $('<div class="comment"></div>').data({ id: c.Id, filter: c.FilterKey || "", group: group || "" });
    $('<div class="comment-head"></div>')
        .append($('<span class="comment-user"></span>').text(c.UserName || ""))
        .append($('<span class="comment-time"></span>').text(c.CreateTime || ""))
        .append('<a class="comment-quote" href="#">引用</a>').appendTo($item);
    $('<div class="comment-body"></div>').html(c.Content || "").appendTo($item);
    commentBlock(group).append($item);
    if (filterKey && $item.data("filter") !== filterKey) {
        $item.hide();
    }
}

function clearComment() {
    $("#comments").empty();
}

// Scrolls to the comment with this id, or to the last comment when none is given.
function scrollToComment(id) {
    var $items = $("#comments .comment");
    if (id) {
        $items = $items.filter(function () { return $(this).data("id") === id; });
    }
    if ($items.length > 0) {
        $items.last()[0].scrollIntoView(false);
    }
}

function scrollToGroup(group) {
    var $block = $("#comments .group").filter(function () { return $(this).data("group") === group; });
    if ($block.length > 0) {
        $block[0].scrollIntoView(true);
    }
}

// Shows only the comments of this filter key; "" shows them all.
function filterComment(key) {
    $("#comments .comment").each(function () {
        $(this).toggle(!key || $(this).data("filter") === key);
    });
}

// A picture wider than the page's limit is shown at that width.
function autoResize(img) {
    if (img.width > settings.maxImageWidth) {
        img.style.width = settings.maxImageWidth + "px";
        img.style.height = "auto";
    }
}

$(document).on("click", ".comment-quote", function (e) {
    e.preventDefault();
    var $item = $(this).closest(".comment");
    window.external.QuoteComment($item.data("id"), $item.find(".comment-body").html(), $item.data("group"));
});

$(document).on("dblclick", ".comment-body img", function () {
    window.external.PreviewImage(this.src);
});
