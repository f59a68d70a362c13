using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Zensator
{
    // 팝업창 관리
    public class JPopupManager : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake, so the last manager to wake wins; every JWindowPopup reaches the manager
        /// through this field.
        /// </summary>
        public static JPopupManager _instance = null; // 인스턴스

        public int _max_uiLayer = -1;         // 열려있는 팝업창의 최대 UILayer, 없으면 -1
        public List<JWindowPopup> _openPopups = new List<JWindowPopup>(); // 열려있는 팝업창 리스트

        public float _popupTime = 0.25f; // 팝업창 열고 닫을 때 딜레이 시간
        public string _CanvasName = "Canvas";

        GameObject _canvas = null;

        private void Awake()
        {
            _instance = this;
            // Finds only an active object of this name; without one, _canvas is null and later
            // calls here fail.
            _canvas = GameObject.Find(_CanvasName);
        }

        /// <summary> 열린 팝업창 리스트 관리 </summary>
        public void UpdatePopups()
        {
            // 열려있는 팝업창 리스트 제거
            _openPopups.Clear();
            _max_uiLayer = -1;

            // Inactive popups are skipped, so hidden popups drop out of _openPopups and no longer
            // raise _max_uiLayer.
            JWindowPopup[] p = _canvas.GetComponentsInChildren<JWindowPopup>();

            // _max_uiLayer(최대 우선순위) 체크
            for (int i = 0; i < p.Length; i++)
            {
                if (p[i].PopupUILayer > _max_uiLayer)
                {
                    _max_uiLayer = p[i].PopupUILayer;
                }
                _openPopups.Add(p[i]);
            }
        }

        /// <summary> 팝업창 생성 </summary>
        /// <param name="Prefab">팝업창이 될 프리팹</param>
        public void CreatePopup(GameObject Prefab)
        {
            // 생성할 프리팹 확인
            if (!Prefab)
            {
                return;
            }

            // 생성 후 위치 조정
            GameObject p = Instantiate(Prefab, _canvas.transform);
            JWindowPopup pn = p.GetComponent<JWindowPopup>();
            p.name = Prefab.name;

            // JWindowPopup 컴포넌트 확인
            JWindowPopup c = Prefab.GetComponent<JWindowPopup>();
            if (!c)
            {
                return;
            }

            // 팝업창 UILayer 결정
            pn.PopupType = c.PopupType;
            if (pn.PopupType.Equals(ePopupType.Layer))
            {
                // A layer popup goes one above the highest open layer: max 2 gives 3, none open
                // (-1) gives 0.
                pn.PopupUILayer = _max_uiLayer + 1;

                // 반투명한 배경 추가
                GameObject t = new GameObject();
                GameObject bg = Instantiate(t, p.transform);
                Destroy(t);

                bg.name = @"BG";
                bg.transform.SetParent(p.transform);
                // First sibling so the backdrop draws behind the popup's own content.
                bg.transform.SetAsFirstSibling();

                if (!bg.GetComponent<RectTransform>())
                {
                    bg.AddComponent<RectTransform>();
                }

                bg.GetComponent<RectTransform>().sizeDelta = new Vector2(1920f, 1080f);

                if (!bg.GetComponent<Image>())
                {
                    bg.AddComponent<Image>();
                }

                Color col = Color.white;
                // About 100/255, a white veil at roughly 39% opacity.
                col.a = 0.392f;
                bg.GetComponent<Image>().color = col;
            }
            else
            {
                // Other popups share the current top layer, -1 when nothing is open.
                pn.PopupUILayer = _max_uiLayer;
            }

            UpdatePopups();
        }

        /// <summary> 팝업창 온 </summary>
        /// <param name="popup">팝업창</param>
        public IEnumerator EnablePopup(JWindowPopup popup)
        {
            Animator ani = popup.GetComponent<Animator>();
            // Open plays only when the popup is already active; an inactive one just appears after
            // the delay.
            if (ani != null && popup.gameObject.activeSelf) // 애니메이션 있으면
            {
                ani.Play(@"Open");
            }

            yield return new WaitForSeconds(_popupTime);

            popup.gameObject.SetActive(true);

            // ui 레이어 조정
            UpdatePopups();
        }

        /// <summary> 팝업창 오프 </summary>
        /// <param name="popup">팝업창</param>
        public IEnumerator DisablePopup(JWindowPopup popup)
        {
            Animator ani = popup.GetComponent<Animator>();
            if (ani != null) // 애니메이션 있으면
            {
                ani.Play(@"Close");
            }

            yield return new WaitForSeconds(_popupTime);

            // Deactivate before rescanning so this popup leaves the list.
            popup.gameObject.SetActive(false);

            // ui 레이어 조정
            UpdatePopups();
        }

        /// <summary> 팝업창 삭제 </summary>
        /// <param name="popup">팝업창</param>
        public IEnumerator DeletePopup(JWindowPopup popup)
        {
            Animator ani = popup.GetComponent<Animator>();
            if (ani != null) // 애니메이션 있으면
            {
                ani.Play(@"Close");
            }

            yield return new WaitForSeconds(_popupTime);

            // Immediate destroy so the rescan below no longer finds this popup.
            DestroyImmediate(popup.gameObject);

            // ui 레이어 조정
            UpdatePopups();
        }
    }
}
