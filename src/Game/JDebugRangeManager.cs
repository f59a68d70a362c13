#define DEBUG_RANGE

using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;
using UnityEngine.SceneManagement;

namespace Zensator.Game
{
    public class JDebugRangeManager : JGamePawnComponent
    {

        [Header("Common")]
        public GameObject Owner;
        public GameObject DefaultPrefab;
        public bool InitRequest = false;
        public bool lateInit = false;

        public bool bDebugOn = false;
        public bool bUse = true;
        public enum eDebugRangeType
        { 
            Line = 0,
            Fan,
            Circle,
            Sector,
            Max,
        };
        public eDebugRangeType DebugRangeType = eDebugRangeType.Max;
        private bool bOnOffDetail = false;

        [Header("Range Object")]
        public GameObject DefaultView;
        public GameObject RangeFanR;
        public GameObject RangeFanL;
        public GameObject RangeCircle;   
        [Header("Debug Time , Range")]
        public float DebugTimer = 0.0f;
        public float MaxDebugTime = 0.0f;
        public float Range = 0.0f;

        private void Start()
        {
            if (null == Owner)
            { 
                Owner = transform.gameObject;
            } 
           Owner.GetComponent<JAvatar>().RangeDebugManager = this;   
        }

     
        async void LateInit()
        {
            string filePath = "Assets/JOne/ClientOnly/Data/99.Debug/DebugRange.prefab";

            if (!InitRequest)
            {
                InitRequest = true;

                DefaultPrefab = await JAssetManager.InstantiateAsync(JAssetManager.DefaultAssetType, filePath, Vector3.zero, Quaternion.identity, Owner.transform);   
            }
         
            if (null != DefaultPrefab)
            {
                DefaultView = DefaultPrefab.transform.Find("DefaultView").gameObject;
                RangeFanR  = DefaultPrefab.transform.Find("FanR").gameObject;
                    RangeFanL  = DefaultPrefab.transform.Find("FanL").gameObject;
                RangeCircle    = DefaultPrefab.transform.Find("Circle").gameObject;
                lateInit = true;
                DefaultView.GetComponent<MeshRenderer>().material.SetColor("_Color", new Color(185.0f/255.0f, 254.0f / 255.0f, 255.0f / 255.0f));
                DefaultView.transform.localScale = RangeFanR.transform.localScale*1.5f;
            }       
        }
        // Update is called once per frame
        void Update()
        {
            if(false == lateInit)
            {
                LateInit();
                return;
            }
            CheckInputKey();
            if (bUse && bDebugOn && DebugRangeType != eDebugRangeType.Max)
            {
                DebugTimer += Time.deltaTime;

                if (DebugTimer >= MaxDebugTime)
                {
                    switch (DebugRangeType)
                    {
                        case eDebugRangeType.Fan:
                            DefaultView.SetActive(true);
                            RangeFanR.SetActive(false);
                            RangeFanL.SetActive(false);
                            break;
                        case eDebugRangeType.Circle:
                            DefaultView.SetActive(true);
                            RangeCircle.SetActive(false);
                            break;
                    }

                    DebugTimer = 0.0f;
                    bDebugOn = false;
                    DebugRangeType = eDebugRangeType.Max;
                }
            }
            else if (false == bDebugOn)
            {
                Vector3 vecTemp = new Vector3(1.0f, 0.0f, 1.0f) * Time.deltaTime * 2.5f;
                if (false == bOnOffDetail && DefaultView.activeSelf)
                {
                    Transform pTFView = DefaultView.transform;
                    pTFView.localScale -= vecTemp;
                    if (pTFView.localScale.x <= 0.5)
                    {
                        bOnOffDetail = true;
                        pTFView.localScale = new Vector3(0.5f, 1.0f, 0.5f);
                    }
                }
                else
                {
                    Transform pTFView = DefaultView.transform;
                    pTFView.localScale += vecTemp;
                    if (pTFView.localScale.x >= 1.5)
                    {
                        bOnOffDetail = false;
                        pTFView.localScale = new Vector3(1.5f, 1.0f, 1.5f);
                    }
                }
            } 
        }

        void CheckInputKey()
        {
            if (Input.GetKeyDown(KeyCode.F11))
            {
                bUse = true;
                DefaultView.SetActive(true);
                bDebugOn = false;
            }
            if (Input.GetKeyDown(KeyCode.F12))
            {
                RangeFanR.SetActive(false);
                RangeFanL.SetActive(false);
                RangeCircle.SetActive(false);
                DefaultView.SetActive(false);

                bUse = false;
                DebugTimer = 0.0f;
                MaxDebugTime = 0.0f;
                DebugRangeType = eDebugRangeType.Max;
                return;
            }
        }

        public void OnRange(eDebugRangeType type , float fDebugTime , float Range , Color Color , float AngleR = 360.0f, float AngleL = -360.0f)
        {
            if (null == DefaultPrefab)
                return;
#if DEBUG_RANGE
            if (bUse)
            {
                bDebugOn = true;
                DebugRangeType = type;
                DebugTimer = 0.0f;
                MaxDebugTime = fDebugTime;
                switch (type)
                { 
                    case eDebugRangeType.Fan:
                        {
                            DefaultView.SetActive(false);
                            RangeCircle.SetActive(false);
                            RangeFanR.SetActive(true);
                            RangeFanL.SetActive(true);
                            RangeFanR.GetComponent<MeshRenderer>().material.SetFloat("_AngleR", AngleR);
                            RangeFanR.GetComponent<MeshRenderer>().material.SetFloat("_AngleL", -360); 
                            RangeFanL.GetComponent<MeshRenderer>().material.SetFloat("_AngleR", 360);
                            RangeFanL.GetComponent<MeshRenderer>().material.SetFloat("_AngleL", AngleL); 
                            RangeFanR.GetComponent<MeshRenderer>().material.SetColor("_Color", Color);
                            RangeFanL.GetComponent<MeshRenderer>().material.SetColor("_Color", Color);                            
                            Vector3 vec = new Vector3(Range, 1.0f, Range);
                            RangeFanL.transform.localScale = vec;
                            RangeFanR.transform.localScale = vec;
                            break;
                        }
                    case eDebugRangeType.Circle:
                        {
                            RangeCircle.SetActive(true);
                            RangeFanR.SetActive(false);
                            RangeFanL.SetActive(false);
                            DefaultView.SetActive(false); 
                            break;
                        }
                }
            }
#endif
        }
    }
}
