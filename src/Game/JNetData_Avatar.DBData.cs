using System;
using BestHTTP;
using UnityEngine;

namespace Zensator.Game
{
    /// <summary>
    /// Appearance settings for a custom character.
    /// </summary>
    [Serializable]
    public class JNetData_AvatarCustomizing
    {
	    // 얼굴 Id
	    public Int16 FaceStyle1 = 0;			// 얼굴 1/2
	    public Int16 FaceStyle2 = 0;

	    // 머리 Id
	    public Int16 HairStyle = 0;
	    // 캐릭터 피부 색상
	    public Int16 SkinColor = 0;

	    // 머리 색상
	    public Int16 HairColor = 0;

	    // 얼굴
	    public Byte Glabella = 0;				// 미간 = 12
	    public Byte CornerOfEye = 0;			// 눈꼬리 = 13
	    public Byte Nose1 = 0;					// 코1 = 14
	    public Byte Nose2 = 0;					// 코2 = 15
	    public Byte Cheekbone = 0;				// 광대 = 16
	    public Byte Mouth1 = 0;					// 입1 = 17
	    public Byte Mouth2 = 0;					// 입2 = 18
	    public Byte UpperJaw = 0;				// 윗턱 = 19
	    public Byte Chin = 0;					// 턱 = 20
	    public Byte ShowHair = 0;				// 헤어를 보여줄것인가	- 투구 착용시 빈 자리는 0으로 두어야 한다. (몸 튀어나옴)
	    public Byte HairLen = 0;         		// 앞머리 길이
	    public Byte HairLen2 = 0;         		// 옆머리 길이
	    public Byte HairLen3 = 0;         		// 뒷머리 길이

	    public Byte LipColor = 0;    			// 입술 색상	: CharacterBufferIndex에서 GetIndex 가능  - 이미지 검사해서 0이면 0으로 설정 (gif는 혼란 방지 위해서 0으로...)
	    public Byte EyeColor = 0;     			// 눈동자 색상	: CharacterBufferIndex에서 GetIndex 가능

	    // 문신
	    public Int16 TattooStyle = 0;			// 도안
	    public Int16 TattooColor = 0;    		// 도안의 색상
	    public Byte TattooPos1 = 0;				// 왼쪽팔 위치
	    public Byte TattooPos2 = 0;				// 오른쪽 팔 위치
	    public Byte TattooScale = 0;			// 도안 크기 : CharacterBufferIndex에서 GetIndex 가능  : 이미지 검사해서 0이면 0으로 설정

	    // Scale Info
	    public char HandScale;          // 손 굵기		    0    ~ 'A'
	    public char FootScale;          // 발 굵기         0    ~ 'A'
	    public char LegScale;          // 다리 굵기        0    ~ 'A'
	    public char ArmScale;          // 팔 굵기         0    ~ 'A'
	    public char BreastScale;          // 가슴 굵기		0    ~ 'A'
	    public char WaistScale;          // 허리 굵기       0    ~ 'A'
	    public char ShoulderScale;          // 어깨 굵기     0    ~ 'A'
	    public char HeadScale;          // 머리 굵기       0    ~ 'A'
	    public char ClothesScale;          // 의상 Scale		0    ~ 'A'
	    public char HairScale;          // 머리타입        0    ~ 'A'
	    public char WholeScale;          // 전체 굵기        0    ~ 'A' 
    }

    /// <summary>
    /// Color strings for the hair and the item slots.
    /// </summary>
    [Serializable]
    public class CUSTOM_COLOR_TABLE
    {
	    public string Name;
	    public string ItemHairColor;      // 전체머리카락 경우는 투구만 생략
	    public string ItemHairSpecular;   // 조건은 전체 머리카락과 같음

	    // 전체머리카락 경우는 헬멧만 ' ' 기호로 채우기
	    public string[] ItemColor = new string[6]; // 무기, 방어구, 악세사리 부분 
    }
}
