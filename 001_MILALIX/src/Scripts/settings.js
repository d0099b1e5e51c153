// Plain JavaScript shared by the web ordering / kiosk settings pages: page method calls and image uploads.

// Calls a [WebMethod] of a page (POST JSON to Page.aspx/Method) and gives back its "d"; strings that hold
// JSON (the backend API's answers) are parsed. Synchronous, as the pages' own code calls it: generaterow(GET_X()).
function callPageMethod(page, method, args) {
    var x = new XMLHttpRequest();
    x.open('POST', page + '/' + method, false);
    x.setRequestHeader('Content-Type', 'application/json; charset=utf-8');
    x.send(JSON.stringify(args || {}));
    if (x.status != 200) {
        alert('The server could not ' + method + ' (' + x.status + ').');
        return null;
    }
    var d = JSON.parse(x.responseText).d;
    if (typeof d === 'string') {
        try { return JSON.parse(d); } catch (e) { return d; }
    }
    return d;
}

// Posts the chosen file of a file input to the file service (Web.config FileServiceURL) and gives back the
// answer's JSON text {"dbPath": "..."} (the image's path on the file service), or null.
function uploadImage(fileServiceUrl, fileInput, clientName, storeName, folder, fileName) {
    if (!fileInput.files || fileInput.files.length == 0) {
        return null;
    }
    var form = new FormData();
    form.append('file', fileInput.files[0], fileName || fileInput.files[0].name);
    form.append('bucketName', 'fentevan-aws-s3');
    form.append('clientname', clientName);
    form.append('storeName', storeName);
    form.append('folder', folder);
    var x = new XMLHttpRequest();
    x.open('POST', fileServiceUrl + 'Upload', false);
    x.send(form);
    if (x.status != 200) {
        alert('The image could not be uploaded (' + x.status + ').');
        return null;
    }
    return x.responseText;
}

function htmlText(value) {
    var d = document.createElement('div');
    d.textContent = value == null ? '' : String(value);
    return d.innerHTML;
}
