// Script run by ViewA's web view once its content has loaded.
