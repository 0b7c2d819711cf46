/*
 * 替身：清标引擎(001)经 P/Invoke 调用的本机库 StringCal.Dll、EP_WPF_ZJ_32.dll、EP_WPF_ZJ_NET_32.dll
 * （外部库，无法获得）。QingBiao.dll.config 的 dllmap 把这三个名字都指向本库 libqingbiao_native.so。
 */
#include <stdlib.h>
#include <string.h>
#include <openssl/bn.h>
#include <openssl/evp.h>

/* 与调用方的 R_RSA_PUBLIC_KEY 结构一致：位数，模数与指数（大端，右对齐，各 128 字节） */
typedef struct {
    unsigned int bits;
    unsigned char modulus[128];
    unsigned char exponent[128];
} R_RSA_PUBLIC_KEY;

static int hex_value(char c)
{
    if (c >= '0' && c <= '9') return c - '0';
    if (c >= 'a' && c <= 'f') return c - 'a' + 10;
    if (c >= 'A' && c <= 'F') return c - 'A' + 10;
    return -1;
}

/*
 * StringCal.Dll!StringSet：还原清单里加密保存的参数（工程编号、授权码、软件加密参数）。
 * 原库的算法不得而知；这里参数按其文字字节的十六进制保存，还原出原文（UTF-8，Mono 的 ANSI 封送）。
 * 不是十六进制的内容无法还原，得到空串。返回的指针指向本库的缓冲区，下次调用前有效。
 */
const char *StringSet(const char *content)
{
    static char *buffer = NULL;
    size_t length = content == NULL ? 0 : strlen(content);
    free(buffer);
    buffer = calloc(length / 2 + 1, 1);
    if (buffer == NULL || length % 2 != 0) {
        return "";
    }
    for (size_t i = 0; i < length; i += 2) {
        int high = hex_value(content[i]), low = hex_value(content[i + 1]);
        if (high < 0 || low < 0) {
            buffer[0] = '\0';
            return buffer;
        }
        buffer[i / 2] = (char)(high * 16 + low);
    }
    return buffer;
}

/*
 * EP_WPF_ZJ_32.dll!func3：用加密狗证书(keyData，资源 Dog_xml/Dog6_xml)解密清单文件。
 * 加密狗是设备，这里没有：总是回答"没有加密狗"(非 0)，不输出任何数据。
 */
int func3(const char *filePath, unsigned char *outBuffer, const unsigned char *keyData, int keyLength,
          int *outLength, int *rawLength, int ztbFlag)
{
    *outLength = 0;
    *rawLength = 0;
    return 1;
}

/*
 * EP_WPF_ZJ_NET_32.dll!EPVerify：RSA 签名校验（PKCS#1 v1.5）。digestAlgorithm 26 为 SHA-1
 * （其对象标识 1.3.14.3.2.26），对 plain 取摘要，与签名用公钥还原出的摘要比较。
 * 返回 0 表示签名正确，其他值表示不正确或参数不可用。
 */
unsigned int EPVerify(int digestAlgorithm, const unsigned char *plain, unsigned int plainLen,
                      const unsigned char *signature, unsigned int signatureLen, const R_RSA_PUBLIC_KEY *publicKey)
{
    static const unsigned char sha1Prefix[] = { 0x30, 0x21, 0x30, 0x09, 0x06, 0x05, 0x2b, 0x0e, 0x03, 0x02, 0x1a, 0x05, 0x00, 0x04, 0x14 };
    unsigned int keyLength = (publicKey->bits + 7) / 8;
    if (digestAlgorithm != 26 || keyLength < 64 || keyLength > 128 || signatureLen != keyLength) {
        return 1;
    }

    unsigned char expected[128], recovered[128], digest[EVP_MAX_MD_SIZE];
    unsigned int digestLength = 0;
    if (!EVP_Digest(plain, plainLen, digest, &digestLength, EVP_sha1(), NULL)) {
        return 2;
    }
    /* 00 01 FF..FF 00 DigestInfo(SHA-1) 摘要 */
    size_t tail = sizeof(sha1Prefix) + digestLength;
    memset(expected, 0xFF, keyLength);
    expected[0] = 0x00;
    expected[1] = 0x01;
    expected[keyLength - tail - 1] = 0x00;
    memcpy(expected + keyLength - tail, sha1Prefix, sizeof(sha1Prefix));
    memcpy(expected + keyLength - digestLength, digest, digestLength);

    BN_CTX *context = BN_CTX_new();
    BIGNUM *n = BN_bin2bn(publicKey->modulus, 128, NULL);
    BIGNUM *e = BN_bin2bn(publicKey->exponent, 128, NULL);
    BIGNUM *s = BN_bin2bn(signature, (int)signatureLen, NULL);
    BIGNUM *m = BN_new();
    unsigned int status = 3;
    if (!BN_is_zero(n) && !BN_is_zero(e) && BN_cmp(s, n) < 0
        && BN_mod_exp(m, s, e, n, context) && BN_bn2binpad(m, recovered, (int)keyLength) == (int)keyLength) {
        status = memcmp(recovered, expected, keyLength) == 0 ? 0 : 4;
    }
    BN_free(m);
    BN_free(s);
    BN_free(e);
    BN_free(n);
    BN_CTX_free(context);
    return status;
}
