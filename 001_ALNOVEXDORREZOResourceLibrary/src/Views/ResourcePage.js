// Injected into a resource page: gives the page the access token.
window.accessToken = '{0}';
