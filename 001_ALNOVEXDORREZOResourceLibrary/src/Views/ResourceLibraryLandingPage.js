// Injected into the resource library and digital workouts pages: gives the page the access token,
// reports resource links (linkInfoCallback), searches (searchInfoCallback "query,tag") and the end
// of loading ($$hideNativeLoader) to the app.
window.accessToken = '{0}';
document.addEventListener('click', function (e) {
    var link = e.target.closest ? e.target.closest('a[data-id]') : null;
    if (link) {
        e.preventDefault();
        linkInfoCallback(link.getAttribute('data-id'));
    }
});
document.addEventListener('submit', function (e) {
    var q = e.target.querySelector('[name="q"]');
    var tag = e.target.querySelector('[name="Tags"]');
    searchInfoCallback((q ? q.value : '') + ',' + (tag ? tag.value : ''));
});
$$hideNativeLoader('');
