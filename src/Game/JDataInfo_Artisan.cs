/*
 * Holds artisan category data: a fee, a preceding artisan key, a description and the required
 * artisan level, which defaults to 1.
 */
using System;
namespace Zensator.Game
{
    [Serializable]
    public class JDataInfo_Artisan : JDataInfo_CategoryBase
    {
        #region Override
        public override eDataInfoType DataInfoType { get { return eDataInfoType.Artisan; } }
        #endregion
        #region 클라이언트 스크립트로 잠시 사용할 코드
        public int m_iFee                                                = 0;
        public int m_dwArtisanPreKey                                     = 0;
        public string m_wstrDesc;
        #endregion
        public int      ArtisanNecessaryLevel                           = 1;
    }
}
