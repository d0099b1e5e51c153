// Condiment, modifier and promotion pages: the pop-up lists the code opens by name, and the tabs.
function openModal(id) { var m = document.getElementById(id); if (m) m.style.display = 'block'; }
function closeModal(id) { var m = document.getElementById(id); if (m) m.style.display = 'none'; return false; }
function ShowModal() { openModal('ModalItems'); }
function ShowModalCondimentGroup() { openModal('ModalCondimentGroup'); }
function ShowModalModifier() { openModal('ModalModifier'); }
function ShowModalCondimentList() { openModal('ModalCondimentList'); }
function ShowModalCondimentGroupList() { openModal('ModalCondimentGroupList'); }
function ShowModalItemList() { openModal('ModalItemList'); }
function ShowModalPromotionList() { openModal('ModalPromotionList'); }

// A tab link shows the pane of the same position in its .tabs block.
function showTab(link) {
    var box = link.closest('.tabs');
    var links = box.querySelectorAll('.nav-link'), panes = box.querySelectorAll('.tab-pane');
    for (var i = 0; i < links.length; i++) {
        links[i].className = links[i] === link ? 'nav-link active' : 'nav-link';
        if (panes[i]) panes[i].className = links[i] === link ? 'tab-pane fade show active' : 'tab-pane fade';
    }
    return false;
}
