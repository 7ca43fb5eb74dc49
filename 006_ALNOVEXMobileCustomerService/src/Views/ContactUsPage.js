// Placeholder for the missing page script: hands the access token to the page and hides the loader.
window.accessToken = '##ACCESS_TOKEN##';
$$hideNativeLoader('');
